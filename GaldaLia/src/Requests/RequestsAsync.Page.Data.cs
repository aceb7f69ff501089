/*
 * Reads page data from the server: the caller's own pages by offset and limit, one page's details,
 * and one page's members. Each method requires a valid license state and a stored access token,
 * posts a form carrying that token through ApiResponseParser.ExecuteWithRetry, and returns a
 * (code, dynamic) tuple. GetMyPages hands the raw response to a PageContext and lets ParseResponse
 * build the tuple on a thread-pool task. The other two methods deserialize the reply themselves:
 * 200 with the parsed object, or 400 with an ErrorObject after the form and reply are logged.
 * Exceptions end as 404, with NumberExtensions.NumberFour put in front of the message.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Page;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        #region Page

        public static partial class Page
        {
            /// <summary>
            /// Offset and limit are forwarded as strings without parsing, so any paging limits are
            /// enforced by the server. The result is dynamic, so callers get no compile-time check
            /// of its shape.
            /// </summary>
            public static async Task<(int Code, dynamic ResponseResult)> GetMyPages(string offset, string limit)
            {
                try
                {
                    // The context is created before the checks, but it is used only after the
                    // POST, where it receives the response.
                    var context = new PageContext();

                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.InternetIsDisconnectedString);

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.NotConnectedString);

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "my_pages"),
                        new KeyValuePair<string, string>("offset", offset),
                        new KeyValuePair<string, string>("limit", limit),
                    });

                    // Storing the response on the context is what lets ParseResponse, which is
                    // called with no arguments, find it.
                    context.Response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.MyPagesUrl + Current.AccessToken, formContent), 4);

                    // ParseResponse runs on the thread pool through Task.Run, and the tuple it
                    // builds is returned unchanged, status code included. If it throws, the await
                    // rethrows the exception and it ends in the 404 branch.
                    return await Task.Run(context.ParseResponse);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "GetMyPages", "RequestsAsync", 655);
                    // NumberExtensions.NumberFour is joined to the message as it stands; the 404
                    // code is set here separately from it.
                    return (404, NumberExtensions.NumberFour + e.Message);
                }
            }

            /// <summary>
            /// Only the token and the page id are sent, and the id is not checked. An empty or
            /// unknown id therefore reaches the server, and any reply whose status is not 200 comes
            /// back through the 400 path.
            /// </summary>
            public static async Task<(int Code, dynamic ResponseResult)> GetPageData(string pageId)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.InternetIsDisconnectedString);

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.NotConnectedString);

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("page_id", pageId),
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GetPageDataUrl + Current.AccessToken, formContent), 4);

                    var sResponse = await response.Content.ReadAsStringAsync();
                    var json = JsonConvert.DeserializeObject<GetPageDataObject>(sResponse);
                    // json?.Status keeps a null result, such as one from an empty body, on the
                    // error branch instead of throwing.
                    if (json?.Status == 200)
                    {
                        return (200, json);
                    }
                    else
                    {
                        var error = JsonConvert.DeserializeObject<ErrorObject>(sResponse);
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, sResponse, "GetPageData");

                        return (400, error);
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "GetPageData", "RequestsAsync", 97);
                    return (404, NumberExtensions.NumberFour + e.Message);
                }
            }

            /// <summary>
            /// Works like GetPageData but posts to GetPageMembersUrl and reads the reply as
            /// GetPageMembersObject.
            /// </summary>
            public static async Task<(int Code, dynamic ResponseResult)> GetPageMembers(string pageId)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.InternetIsDisconnectedString);

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.NotConnectedString);

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)), 
                        new KeyValuePair<string, string>("page_id", pageId), 
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GetPageMembersUrl + Current.AccessToken, formContent), 4);

                    var sResponse = await response.Content.ReadAsStringAsync();
                    var json = JsonConvert.DeserializeObject<GetPageMembersObject>(sResponse);
                    if (json?.Status == 200)
                    {
                        return (200, json);
                    }
                    else
                    {
                        var error = JsonConvert.DeserializeObject<ErrorObject>(sResponse);
                        // The trace tag names this method, so its logged failures can be told
                        // apart from those of GetPageData.
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, sResponse, "GetPageMembers");

                        return (400, error);
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "GetPageMembers", "RequestsAsync", 495);
                    return (404, NumberExtensions.NumberFour + e.Message);
                }
            }

        }

        #endregion
    }
}
