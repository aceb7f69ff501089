/*
 * Sends movie listing, movie comment and comment-dislike requests as URL-encoded POST forms and
 * turns each reply into a status code plus object. Every method takes the same path: a license
 * check, a check of the stored access-token setting, a form that starts with the server_key token,
 * a POST through ApiResponseParser.ExecuteWithRetry to an endpoint with Current.AccessToken
 * appended, then JSON parsing of the body. The first tuple value is a local outcome code, not the
 * HTTP status: 200 carries the typed result, 400 carries an ErrorObject after the form and reply
 * go to ApiTraceLogger, and 404 carries a message string built from a caught exception.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Movies;
using static GaldaLia.InitializeWoWonder;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Movies
        {
            /// <summary>
            /// Get Global Movies
            /// </summary>
            /// <returns>Object</returns> 
            public static async Task<(int respondCode, object respond)> GetMovies(string limit, string offset, string sortType, string userId, string filter)
            {
                // Every failure ends in the catch and comes back as code 404 instead of
                // propagating to the caller. That includes the guard throws below, a network error
                // and a body that is not valid JSON.
                try
                {
                    // Checked before the form is built, so no request is sent while the license
                    // state is not valid.
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(ApiUtilities.BinaryD(""));

                    // A missing stored access-token setting stops the call here, since the
                    // server_key field below is read from the same key through GetToken.
                    if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(ApiUtilities.BinaryD(""));

                    var values = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("server_key", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("offset", offset),
                        new KeyValuePair<string, string>("sort", sortType),
                        new KeyValuePair<string, string>("uid", userId),
                        new KeyValuePair<string, string>("", filter),
                    };
                    // The form is encoded once. The same content object is used by the POST lambda
                    // and, on failure, by the trace logger.
                    var content = new FormUrlEncodedContent(values);
                    // The POST is wrapped in a lambda, so ExecuteWithRetry starts it itself and
                    // receives 4 as its second argument. Current.AccessToken is concatenated
                    // straight onto the endpoint URL.
                    HttpResponseMessage response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.GetPostMovies + Current.AccessToken, content), 4);
                    string res = await response.Content.ReadAsStringAsync();
                    // An empty body makes DeserializeObject return null, and the ?. below sends
                    // that case to the error branch instead of throwing.
                    var result = JsonConvert.DeserializeObject<GetMoviesObject>(res);
                    if (result?.Status == 200)
                    {
                        return (200, result);
                    }
                    else
                    {
                        // The same text is parsed a second time as an ErrorObject, so the 400
                        // result can carry null when the body was empty.
                        var errorResult = JsonConvert.DeserializeObject<ErrorObject>(res);

                        // Awaited before returning, so if the logger throws, this 400 becomes a
                        // 404 through the catch.
                        await ApiTraceLogger.SendFormUrlEncodedAsync(content, res, "GetMovies");
                        return (400, errorResult);
                    }
                }
                catch (Exception e)
                {
                    // Only e.Message reaches the caller, behind a fixed prefix; the full exception
                    // goes to the logger.
                    ApiTraceLogger.LogException(e, "GetMovies", "", 66);
                    return (404, "Movie Api Error: " + e.Message);
                }
            }

            /// <summary>
            /// Get Global Movies Comment
            /// </summary>
            /// <returns>Object</returns> 
            public static async Task<(int respondCode, object respond)> GetMoviesComment(string movieId, string limit, string accessToken)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(ApiUtilities.BinaryD(""));

                    if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(ApiUtilities.BinaryD(""));

                    // type=get_comments selects the action on the shared base URL. hash carries
                    // the caller's accessToken argument, separate from the Current.AccessToken
                    // appended to the URL.
                    var values = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("server_key", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "get_comments"),
                        new KeyValuePair<string, string>("movie_id", movieId),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("hash", accessToken),
                    };
                    var content = new FormUrlEncodedContent(values);
                    HttpResponseMessage response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.BaseUrl + Current.AccessToken, content), 4);
                    string res = await response.Content.ReadAsStringAsync();
                    var result = JsonConvert.DeserializeObject<GetCommentsMoviesObject>(res);
                    // An explicit null check with the same effect as ?.: a null parse result is
                    // treated as an error.
                    if (result != null && result.Status == 200)
                    {
                        return (200, result);
                    }
                    else
                    {
                        var errorResult = JsonConvert.DeserializeObject<ErrorObject>(res);

                        await ApiTraceLogger.SendFormUrlEncodedAsync(content, res, "GetMoviesComment");
                        return (400, errorResult);
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "GetMoviesComment", "", 112);
                    return (404, "Movie Api Error: " + e.Message);
                }
            }

            /// <summary>
            /// Uses the same guards, base endpoint and outcome codes as GetMoviesComment. The reply
            /// is parsed as TypeCodeObject, and id, name and extra are forwarded unchanged.
            /// </summary>
            public static async Task<(int respondCode, object respond)> DislikeComment(string id, string name, string extra)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(ApiUtilities.BinaryD(""));

                    if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(ApiUtilities.BinaryD(""));

                    var values = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("server_key", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("", id),
                        new KeyValuePair<string, string>("", name),
                        new KeyValuePair<string, string>("", extra),
                        new KeyValuePair<string, string>("", ""),
                    };
                    var content = new FormUrlEncodedContent(values);
                    HttpResponseMessage response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.BaseUrl + Current.AccessToken, content), 4);
                    string res = await response.Content.ReadAsStringAsync();
                    var result = JsonConvert.DeserializeObject<TypeCodeObject>(res);
                    if (result != null && result.Status == 200)
                    {
                        return (200, result);
                    }
                    else
                    {
                        var errorResult = JsonConvert.DeserializeObject<ErrorObject>(res);

                        await ApiTraceLogger.SendFormUrlEncodedAsync(content, res, "");
                        return (400, errorResult);
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "", "", 387);
                    return (404, "" + e.Message);
                }
            }
        }
    }
}
