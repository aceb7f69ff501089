/*
 * Four calls to the general WRequest endpoint, each sending fetch "games" with a "type" of all,
 * popular, my or add_my, and returning an (apiStatus, respond) pair. Each one runs license and
 * stored-token guards that throw, then builds a form carrying the token twice, as user_id and
 * server_key. It posts once with no retry wrapper and parses the body into a typed answer. A 200
 * answer returns the parsed object, anything else is traced and returned as 400 with an
 * ErrorObject, and every exception returns 404 with only its message. Unlike the games-list calls,
 * success does not recheck the license.
 */
using System.Net.Http;
using System;
using GaldaLia.Classes.Long;
using InitializeBriteRio = GaldaLia.InitializeWoWonder;
using Newtonsoft.Json;
using System.Collections.Generic;
using GaldaLia.Classes.Global;
using InAppBilling.InAppCore;
using System.Threading.Tasks;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Games
        {
            /// <summary>
            /// Games All
            /// </summary>
            public static async Task<(int apiStatus, object respond)> FetchGamesAsync(string limit, string offset)
            {
                // Lists all games a page at a time, passing limit and offset through as strings.
                // Success is judged on LongObject.ApiStatus.
                try
                {
                    // The exception texts come from BinaryD applied to string resource ids.
                    // Whatever they say, the catch block returns that text as the 404 payload.
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(Resource.String.Lbl_No_Internet_Connection));

                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(Resource.String.Lbl_Error_Exception));

                    // user_id and server_key both take GetToken(AccessTokenKey), so the server
                    // receives the same value under two field names.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("server_key", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("fetch", "games"),
                        new KeyValuePair<string, string>("type", "all"),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("offset", offset),
                    });

                    // This posts once, without ExecuteWithRetry, so a single network failure goes
                    // straight to the catch. ConfigureAwait(false) lets the rest of this method,
                    // including deserialization, continue without returning to the captured
                    // synchronization context.
                    var response = await ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.WRequest + Current.AccessToken, formContent).ConfigureAwait(false);
                    var respond = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                    var dataObject = JsonConvert.DeserializeObject<LongObject>(respond);
                    // ApiStatus is read through ?., so a null parse from an empty body takes the
                    // else branch.
                    if (dataObject?.ApiStatus == 200)
                    {
                        return (200, dataObject);
                    }
                    else
                    {
                        var errorObject = JsonConvert.DeserializeObject<ErrorObject>(respond);
                        // All four methods trace and log under the same tag "fetch_games", so only
                        // the "type" field inside the traced form tells them apart.
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "fetch_games");

                        // The ! only silences the nullable warning. An empty body still leaves
                        // errorObject null in the returned pair.
                        return (400, errorObject!);
                    }

                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "fetch_games");
                    // Only e.Message is returned, with no prefix, so the payload alone does not
                    // show which of the four calls failed.
                    return (404, e.Message);
                }
            }

            /// <summary>
            /// Games Popular
            /// </summary>
            public static async Task<(int apiStatus, object respond)> FetchPopularGamesAsync(string limit, string offset)
            {
                // Same flow as FetchGamesAsync, with type "popular"; the answer is also parsed as
                // LongObject.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(Resource.String.Lbl_No_Internet_Connection));

                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(Resource.String.Lbl_Error_Exception));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("server_key", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("fetch", "games"),
                        new KeyValuePair<string, string>("type", "popular"),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("offset", offset),
                    });

                    var response = await ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.WRequest + Current.AccessToken, formContent).ConfigureAwait(false);
                    var respond = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                    var dataObject = JsonConvert.DeserializeObject<LongObject>(respond);
                    if (dataObject?.ApiStatus == 200)
                    {
                        return (200, dataObject);
                    }
                    else
                    {
                        var errorObject = JsonConvert.DeserializeObject<ErrorObject>(respond);
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "fetch_games");

                        return (400, errorObject!);
                    }

                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "fetch_games");
                    return (404, e.Message);
                }
            }

            /// <summary>
            /// Games My
            /// </summary>
            public static async Task<(int apiStatus, object respond)> FetchMyhGamesAsync(string limit, string offset)
            {
                // With type "my", the answer is parsed as MyGamesObject rather than LongObject,
                // and success is still ApiStatus == 200.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(Resource.String.Lbl_No_Internet_Connection));

                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(Resource.String.Lbl_Error_Exception));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("server_key", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("fetch", "games"),
                        new KeyValuePair<string, string>("type", "my"),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("offset", offset),
                    });

                    var response = await ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.WRequest + Current.AccessToken, formContent).ConfigureAwait(false);
                    var respond = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                    var dataObject = JsonConvert.DeserializeObject<MyGamesObject>(respond);
                    if (dataObject?.ApiStatus == 200)
                    {
                        return (200, dataObject);
                    }
                    else
                    {
                        var errorObject = JsonConvert.DeserializeObject<ErrorObject>(respond);
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "fetch_games");

                        return (400, errorObject!);
                    }

                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "fetch_games");
                    return (404, e.Message);
                }
            }

            /// <summary>
            /// Games Add
            /// </summary>
            public static async Task<(int apiStatus, object respond)> AddToMyGamesAsync(string gameId)
            {
                // Sends gameId as "game_id" with type "add_my". This answer is parsed as
                // MessageObject and judged on its Status field instead of ApiStatus.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(Resource.String.Lbl_No_Internet_Connection));

                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(Resource.String.Lbl_Error_Exception));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("server_key", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("fetch", "games"),
                        new KeyValuePair<string, string>("type", "add_my"),
                        new KeyValuePair<string, string>("game_id", gameId),
                    });

                    var response = await ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.WRequest + Current.AccessToken, formContent).ConfigureAwait(false);
                    var respond = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                    var dataObject = JsonConvert.DeserializeObject<MessageObject>(respond);
                    if (dataObject?.Status == 200)
                    {
                        return (200, dataObject);
                    }
                    else
                    {
                        var errorObject = JsonConvert.DeserializeObject<ErrorObject>(respond);
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "fetch_games");

                        return (400, errorObject!);
                    }

                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "fetch_games");
                    return (404, e.Message);
                }
            }
        }
    }
}
