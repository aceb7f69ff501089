/*
 * Wraps three group endpoints as async calls that each return a status code paired with a payload.
 * Each method checks the license state and the stored access token, then builds a URL-encoded form
 * holding the server key and paging fields. It posts that form through
 * ApiResponseParser.ExecuteWithRetry to an endpoint URL with Current.AccessToken appended. The
 * first two methods parse the body themselves: 200 with the typed object, or 400 with an
 * ErrorObject after tracing, while the category lookup hands the raw response to a
 * BackgroundResponseHandler. Any exception, a failed precheck included, becomes 404 with a message
 * string.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Group;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Group
        {
            /// <summary>
            /// Get Group Join Requests 
            /// </summary>
            /// <param name="group_id"> ## Required</param>
            /// <param name="limit"> ## Required</param>
            /// <param name="offset"> ## Required</param>
            public static async Task<(int apiStatus, object respond)> GetGroupJoinRequestsToJoinAsync(string group_id, string limit, string offset)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new System.Exception(GlobalVarWoWonder.NoConnectionAvailable);

                    // The precheck reads the token with GetSetting, while the form below reads it
                    // with GetToken; only whether the setting is empty is tested here.
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new System.Exception(GlobalVarWoWonder.NoAccessToken);

                    // The fixed type value "get" is sent with the paging values, which go through
                    // as the given strings with no parsing or range check.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "get"),
                        new KeyValuePair<string, string>("group_id", group_id),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("offset", offset),
                    });
                    // The POST is passed as a lambda so ExecuteWithRetry starts the request
                    // itself; the form content is built once, outside that lambda.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GetGroupJoinRequestsApi + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    var respondObject = JsonConvert.DeserializeObject<GetGroupJoinRequestsObject>(respond);
                    // Status is the value inside the JSON body, not the HTTP code, so an HTTP 200
                    // whose body status is 400 still takes the error path. A body that
                    // deserializes to null also falls through, because the null-conditional yields
                    // null.
                    if (respondObject?.Status == 200)
                    {
                        return (200, respondObject);
                    }

                    // The same body is parsed a second time as ErrorObject, which may itself be
                    // null. It is returned as the 400 payload after the form and reply go to the
                    // trace logger.
                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond);
                    return (400, errorObject);
                }
                catch (System.Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    // 404 is this wrapper's own code for any thrown exception, from the prechecks
                    // through deserialization, not an HTTP status read from the server.
                    return (404, Base.ApiConnectionError + e.Message);
                }
            }

            /// <summary>
            /// Get Group Members
            /// </summary>
            /// <param name="group_id"> ## Required</param>
            /// <param name="limit"> ## Required</param>
            /// <param name="offset"> ## Required</param>
            public static async Task<(int apiStatus, object respond)> GetGroupMembersAsync(string group_id, string limit, string offset)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new System.Exception(GlobalVarWoWonder.NoConnectionAvailable);

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new System.Exception(GlobalVarWoWonder.NoAccessToken);

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("group_id", group_id),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("offset", offset),
                    });
                    // Unlike the join-request call, no type field is sent: the form holds only the
                    // key, group id and paging values, and the reply is parsed as
                    // GetGroupMembersObject with the same 200/400 split.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GetGroupMembersApi + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    var respondObject = JsonConvert.DeserializeObject<GetGroupMembersObject>(respond);
                    if (respondObject?.Status == 200)
                    {
                        return (200, respondObject);
                    }

                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond);
                    return (400, errorObject);
                }
                catch (System.Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    return (404, Base.ApiConnectionError + e.Message);
                }
            }

            /// <summary>
            /// Get Groups By Category
            /// </summary>
            /// <param name="category"> ## Required</param>
            /// <param name="limit"> ## Required</param>
            /// <param name="offset"> ## Required</param>
            public static async Task<(int apiStatus, object respond)> GetGroupsByCategoryAsync(string category, string limit, string offset)
            {
                try
                {
                    // The handler is created before the prechecks but receives the response only
                    // after the POST returns, so when a precheck fails it is never used.
                    var responseHandler = new BackgroundResponseHandler();

                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new System.Exception(GlobalVarWoWonder.NoConnectionAvailable);

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new System.Exception(GlobalVarWoWonder.NoAccessToken);

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "category"),
                        new KeyValuePair<string, string>("category", category),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("offset", offset),
                    });
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GetGroupsByCategoryApi + Current.AccessToken, formContent), 4);
                    responseHandler.Response = response;
                    // Parsing is delegated: GetResponseTask runs on the thread pool through
                    // Task.Run and its tuple is returned unchanged. Status mapping and error
                    // tracing for this endpoint therefore depend on that handler, not on code
                    // here.
                    return await Task.Run(() => responseHandler.GetResponseTask());
                }
                catch (System.Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    return (404, Base.ApiConnectionError + e.Message);
                }
            }
        }
    }
}
