/*
 * Wraps four games-endpoint calls that share one pattern. Each checks the license state and that a
 * token setting is stored, posts a URL-encoded form whose "type" field picks the server action,
 * parses the body, and returns a (status, payload) pair instead of throwing. A successful parse
 * yields 200 with the typed answer. Any other parsed answer yields 400 with an ErrorObject, after
 * the form and raw body go to ApiTraceLogger. Every exception, including the guard throws, becomes
 * 404 with a text message, and the license check is repeated after a successful parse.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Games;
using GaldaLia.Classes.Global;
using InitializeWoWonder = GaldaLia.InitializeWoWonder;

namespace GaldaLia.Requests;

public static partial class RequestsAsync
{
    public static partial class Games
    {
        /// <summary>
        /// Sends the query as the "game" field with type "spot_a_game". The success payload is a
        /// MessageObject whose numeric Status equals 200.
        /// </summary>
        public static async Task<(int apiStatus, dynamic respond)> SearchGamesAsync(string query, string limit, string offset)
        {
            try
            {
                // Both guards throw rather than return, so a missing license or an empty stored
                // token reaches the catch block and comes back as 404 with the exception text,
                // never as 400.
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception("Please enable ClientId in AppSettings");

                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                    throw new Exception("Please enable IPinApp in AppSettings");

                // server_key comes from GetToken, while the guard above tested GetSetting with the
                // same key, so only the setting is checked for emptiness before the form is built.
                var formContent = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                    new KeyValuePair<string, string>("type", "spot_a_game"),
                    new KeyValuePair<string, string>("game", query),
                });

                // The post is passed to ExecuteWithRetry as a lambda, together with 4, and the
                // access token is appended directly to GamesUrl. The lambda captures this one
                // formContent, so every invocation of it posts the same content object.
                var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GamesUrl + Current.AccessToken, formContent), 4);
                var result = await response.Content.ReadAsStringAsync();

                // Validate
                var dataObject = JsonConvert.DeserializeObject<MessageObject>(result);
                // Through the null-conditional, an empty body (DeserializeObject returns null)
                // falls through to the error branch. A body that is not JSON at all throws instead
                // and ends as 404.
                if (dataObject?.Status == 200)
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception("Please enable ClientId in AppSettings");

                    // The literal element name Api_status differs from the declared apiStatus; C#
                    // keeps the declared name, so callers read apiStatus.
                    return (Api_status: 200, respond: dataObject);
                }

                // On a non-200 answer the same body is parsed a second time, as ErrorObject. An
                // empty body gives null here, so the 400 payload can be null.
                var errorObject = JsonConvert.DeserializeObject<ErrorObject>(result);

                // The trace is awaited inside the try, so if SendFormUrlEncodedAsync throws, the
                // catch below turns this 400 into a 404.
                await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, result, "Api/Games/SearchGames");

                return (Api_status: 400, respond: errorObject);
            }
            catch (Exception e)
            {
                ApiTraceLogger.LogException(e, "Api/Games/SearchGames", "SearchGamesAsync", 0);
                return (Api_status: 404, respond: "Try Catch SearchGamesAsync " + e.Message);
            }
        }

        /// <summary>
        /// Pages the game list, sending limit and offset unchanged as strings. Its answer type,
        /// FetchGamesObject, carries Status as text, hence the comparison with "200" rather than
        /// 200.
        /// </summary>
        public static async Task<(int apiStatus, dynamic respond)> GetGameListAsync(string limit, string offset)
        {
            try
            {
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception("Please enable ClientId in AppSettings");

                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                    throw new Exception("Please enable IPinApp in AppSettings");

                var formContent = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                    new KeyValuePair<string, string>("type", "get_game_list"),
                    new KeyValuePair<string, string>("limit", limit),
                    new KeyValuePair<string, string>("offset", offset),
                });

                var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GamesUrl + Current.AccessToken, formContent), 4);
                var result = await response.Content.ReadAsStringAsync();

                // Validate
                var dataObject = JsonConvert.DeserializeObject<FetchGamesObject>(result);
                // Example: a parsed Status of "200" returns 200. A Status of "201", or a null
                // object, goes to the error branch and returns 400.
                if (dataObject?.Status == "200")
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception("Please enable ClientId in AppSettings");

                    return (Api_status: 200, respond: dataObject);
                }

                var errorObject = JsonConvert.DeserializeObject<ErrorObject>(result);

                await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, result, "Api/Games/GetGameList");

                return (Api_status: 400, respond: errorObject);
            }
            catch (Exception e)
            {
                ApiTraceLogger.LogException(e, "Api/Games/GetGameList", "GetGameListAsync", 62);
                return (Api_status: 404, respond: "Try Catch GetGamesListAsync " + e.Message);
            }
        }

        /// <summary>
        /// Requests type "get_game_batch", sending id under the field name "last" together with
        /// limit. Success is judged exactly as in GetGameListAsync, on a text Status of "200".
        /// </summary>
        public static async  Task<(int apiStatus, dynamic respond)> GetGameBatchListAsync(string id,string limit)
        {
            try
            {
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception("Please enable ClientId in AppSettings");

                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                    throw new Exception("Please enable IPinApp in AppSettings");

                var formContent = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                    new KeyValuePair<string, string>("type", "get_game_batch"),
                    new KeyValuePair<string, string>("last", id),
                    new KeyValuePair<string, string>("limit", limit),
                });

                var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GamesUrl + Current.AccessToken, formContent), 4);
                var result = await response.Content.ReadAsStringAsync();

                // Validate
                var dataObject = JsonConvert.DeserializeObject<FetchGamesObject>(result);
                if (dataObject?.Status == "200")
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception("Please enable ClientId in AppSettings");

                    return (Api_status: 200, respond: dataObject);
                }

                var errorObject = JsonConvert.DeserializeObject<ErrorObject>(result);

                await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, result, "Api/Games/GetGameBatchList");

                return (Api_status: 400, respond: errorObject);
            }
            catch (Exception e)
            {
                ApiTraceLogger.LogException(e, "Api/Games/GetGameBatchList", "GetGameBatchListAsync", 158);
                return (Api_status: 404, respond: "Try Catch GetGameBatchListAsync " + e.Message);
            }
        }
         
        /// <summary>
        /// Sends fetchBot as "fetch_bot" with type "fetch_game_info". Like SearchGamesAsync, it
        /// treats a MessageObject with numeric Status 200 as success.
        /// </summary>
        public static async Task<(int apiStatus, dynamic respond)> FetchGamesInfoAsync(string fetchBot)
        {
            try
            {
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception("Please enable ClientId in AppSettings");

                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                    throw new Exception("Please enable IPinApp in AppSettings");

                var formContent = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                    new KeyValuePair<string, string>("type", "fetch_game_info"),
                    new KeyValuePair<string, string>("fetch_bot", fetchBot),
                });

                var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GamesUrl + Current.AccessToken, formContent), 4);
                var result = await response.Content.ReadAsStringAsync();

                // Validate
                var dataObject = JsonConvert.DeserializeObject<MessageObject>(result);
                if (dataObject?.Status == 200)
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception("Please enable ClientId in AppSettings");

                    return (Api_status: 200, respond: dataObject);
                }

                var errorObject = JsonConvert.DeserializeObject<ErrorObject>(result);

                await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, result, "Api/Games/FetchGamesInfo");

                return (Api_status: 400, respond: errorObject);
            }
            catch (Exception e)
            {
                ApiTraceLogger.LogException(e, "Api/Games/FetchGamesInfo", "FetchGamesInfoAsync", 204);
                // This return names its first element apiStatus, unlike the others; the literal
                // names have no effect on what callers see.
                return (apiStatus: 404, respond: "Try Catch FetchGamesInfoAsync " + e.Message);
            }
        }

    }
}
