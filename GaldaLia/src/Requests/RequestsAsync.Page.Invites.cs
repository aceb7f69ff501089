/*
 * Adds four page calls: listing the caller's pages, listing page invites by limit and offset, a
 * filtered request on a target id and page number, and inviting a friend to a page. All start with
 * the same license and access-token checks and post a form through
 * ApiResponseParser.ExecuteWithRetry, with the token's field name taken from
 * InitializeWoWonder.GetAccessToken(). GetMyPages, ExecuteRequest and InvitePages then pass the
 * HttpResponseMessage to PollyClient.Execute inside Task.Run and turn any non-200 value into an
 * ErrorObject built from its string form. GetInvites parses the body itself and logs the form on
 * failure. Every exception, including one thrown inside a Task.Run delegate and rethrown by the
 * await, returns 404 with the message.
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
        public static partial class Page
        {
            //========================start Pages api ========================
            public static async Task<(int apiStatus, object respond)> GetMyPages()
            {
                try
                {
                    // The exception texts pass through BinaryD before use, so the message in the
                    // 404 tuple is whatever BinaryD returns for these literals.
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Please check your details"));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("needAccessToken"));

                    // Unlike the GetMyPages overload that takes offset and limit, this one sends
                    // no paging values. It adds a server_key pair from WoWonderTools.GetApiKey()
                    // next to the token.
                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(InitializeWoWonder.GetAccessToken(), InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("server_key", WoWonderTools.GetApiKey()),
                    });
                    HttpResponseMessage response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GetMyPages + Current.AccessToken, formContent), 4);
                    // PollyClient.Execute reads the response on a thread-pool task and yields a
                    // status and a value. Success needs both status 200 and a GetMyPagesObject
                    // value.
                    return await Task.Run<(int apiStatus, object respond)>(async () =>
                    {
                        var (api_status, value) = await PollyClient.Execute<GetMyPagesObject>(response).ConfigureAwait(false);
                        if (value is GetMyPagesObject && api_status == 200)
                        {
                            return (api_status, value);
                        }
                        else
                        {
                            // On failure the value is turned back into text with ToString and
                            // parsed as an ErrorObject, and whatever non-200 status was reported
                            // becomes 400. If that parse throws, the exception comes out of the
                            // await and gives the 404 result.
                            var resultError = JsonConvert.DeserializeObject<ErrorObject>(value.ToString());
                            return (400, resultError);
                        }
                    });
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "RequestsAsync.Page.GetMyPages", "GetMyPages", 762);
                    return (404, "Error: " + e.Message);
                }
            }

            /// <summary>
            /// The parameter order is limit then offset, the reverse of GetMyPages(offset, limit).
            /// Unlike its neighbours that send server_key, this call sends only the token and the
            /// two paging values.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> GetInvites(string limit, string offset)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Please check your details"));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("needAccessToken"));

                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(InitializeWoWonder.GetAccessToken(), InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("offset", offset)
                    });
                    HttpResponseMessage response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GetInvites + Current.AccessToken, formContent), 4);
                    string json = await response.Content.ReadAsStringAsync();
                    var result = JsonConvert.DeserializeObject<GetInvitesObject>(json);
                    if (result?.Status == 200)
                    {
                        // The license state is checked again after a successful reply. If it is no
                        // longer valid, the result is dropped and the throw becomes a 404.
                        if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Please check your details"));
                        return (200, result);
                    }
                    else
                    {
                        var resultError = JsonConvert.DeserializeObject<ErrorObject>(json);
                        // Only this method in the file uploads the form and reply on the 400 path;
                        // the PollyClient-based methods return their ErrorObject without a trace
                        // upload.
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, json, "RequestsAsync.Page.GetInvites");
                        return (400, resultError);
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "RequestsAsync.Page.GetInvites", "GetInvites", 862);
                    return (404, "Error: " + e.Message);
                }
            }

            /// <summary>
            /// targetId, pageNumber and filter are passed through as strings. The untyped
            /// PollyClient.Execute is used and only api_status decides success, so on 200 the value
            /// is returned exactly as PollyClient produced it.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> ExecuteRequest(string targetId, string pageNumber, string filter)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Please check your details"));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("needAccessToken"));

                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(InitializeWoWonder.GetAccessToken(), InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("server_key", WoWonderTools.GetApiKey()),
                        new KeyValuePair<string, string>("target_id", targetId),
                        new KeyValuePair<string, string>("page", pageNumber),
                        new KeyValuePair<string, string>("filter", filter),
                    });
                    HttpResponseMessage response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.ExecuteRequest + Current.AccessToken, formContent), 4);
                    return await Task.Run<(int apiStatus, object respond)>(async () =>
                    {
                        var (api_status, value) = await PollyClient.Execute(response).ConfigureAwait(false);
                        if (api_status == 200)
                        {
                            return (api_status, value);
                        }
                        else
                        {
                            // Any non-200 value is parsed from its string form as an ErrorObject
                            // and reported as 400.
                            var resultError = JsonConvert.DeserializeObject<ErrorObject>(value.ToString());
                            return (400, resultError);
                        }
                    });
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "RequestsAsync.Page.ExecuteRequest", "ExecuteRequest", 692);
                    return (404, "Error: " + e.Message);
                }
            }

            /// <summary>
            /// Sends only the token, the page id and the friend id. Success requires a
            /// SuccessObject value together with status 200, and the matched result is what gets
            /// returned.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> InvitePages(string pageId, string friendId)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Please check your details"));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("needAccessToken"));

                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(InitializeWoWonder.GetAccessToken(), InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("page_id", pageId),
                        new KeyValuePair<string, string>("friend_id", friendId)
                    });
                    HttpResponseMessage response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.InvitePages + Current.AccessToken, formContent), 4);
                    return await Task.Run<(int apiStatus, object respond)>(async () =>
                    {
                        var (api_status, value) = await PollyClient.Execute<SuccessObject>(response).ConfigureAwait(false);
                        if (value is SuccessObject result && api_status == 200)
                        {
                            return (200, result);
                        }
                        else
                        {
                            var resultError = JsonConvert.DeserializeObject<ErrorObject>(value.ToString());
                            return (400, resultError);
                        }
                    });
                }
                catch (Exception e)
                {
                    // This method reports failures through Methods.DisplayReportResultTrack
                    // instead of ApiTraceLogger.LogException, so ApiTraceLogger does not record
                    // its exceptions.
                    Methods.DisplayReportResultTrack(e);
                    return (404, "Error: " + e.Message);
                }
            }
            //========================End Pages api ========================

        }
    }
}
