/*
 * Sends three page-chat actions as form-encoded POSTs to ApiEndpoints.PageChatUrl with
 * Current.AccessToken appended: deleting a chat, fetching messages by id, and a general fetch.
 * Each method first checks ApiTraceLogger.LicenseState and the stored access-token setting. It
 * then posts through ApiResponseParser.ExecuteWithRetry on the shared ApiResponseParser.Client.
 * DeletePageChatAsync parses the reply itself, while the two fetch methods store the response on a
 * PendingResponseTwo or PendingResponseOne and let that object parse it. Every method turns any
 * exception into a (404, message) tuple instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using WoWonderClient.InitializeWoWonder;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class PageChat
        {
            /// <summary>
            /// The body argument is sent as the user_id field and pageId as page_id. Success gives
            /// (200, MessageObject), a non-200 reply gives (400, ErrorObject), and any exception
            /// gives (404, text).
            /// </summary>
            public static async Task<(int apiStatus, object respond)> DeletePageChatAsync(string body, string pageId)
            {
                try
                {
                    // Both guards throw into the catch below, so a failed license state or an
                    // empty token setting returns 404 before any network call is made.
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(ApiUtilities.BinaryD("Lbl_CheckYourInternetConnection"));

                    if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(ApiUtilities.BinaryD("Lbl_CheckYourInternetConnection"));

                    // The token read by GetToken goes into the "s" field, under the same key whose
                    // setting was just checked for emptiness.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("s", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "delete_chat"),
                        new KeyValuePair<string, string>("user_id", body),
                        new KeyValuePair<string, string>("page_id", pageId),
                    });

                    // The lambda lets ExecuteWithRetry issue a fresh PostAsync on each attempt,
                    // reusing the same formContent; 4 is passed as its count argument.
                    HttpResponseMessage response2 = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.PageChatUrl + Current.AccessToken, formContent), 4);
                    string readResponse2 = await response2.Content.ReadAsStringAsync();

                    var respond = JsonConvert.DeserializeObject<MessageObject>(readResponse2);
                    // The null-conditional sends a null deserialization, such as an empty reply
                    // body, to the error branch instead of throwing. A Status of 400 also goes
                    // there.
                    if (respond?.Status == 200)
                    {
                        return (200, respond);
                    }
                    else
                    {
                        // The same raw text is parsed again as ErrorObject. If this parse throws,
                        // the catch turns it into a 404.
                        var error = JsonConvert.DeserializeObject<ErrorObject>(readResponse2);

                        // Logs the sent form together with the raw reply before returning the
                        // error.
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, readResponse2);
                        return (400, error);
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    return (404, "Error - request failed. " + e.Message);
                }
            }

            public static async Task<(int apiStatus, object respond)> FetchMessagesByIdAsync(string fromId, string toId)
            {
                try
                {
                    // The helper is created before the guards, so it is discarded when a guard
                    // throws.
                    var helper = new PendingResponseTwo();

                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(ApiUtilities.BinaryD("Lbl_CheckYourInternetConnection"));

                    if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(ApiUtilities.BinaryD("Lbl_CheckYourInternetConnection"));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("s", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "fetch_messages"),
                        new KeyValuePair<string, string>("from_id", fromId),
                        new KeyValuePair<string, string>("to_id", toId),
                    });

                    HttpResponseMessage response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.PageChatUrl + Current.AccessToken, formContent), 4);
                    // The helper receives the response only through this property, so it must be
                    // assigned before parsing is started below.
                    helper.Response = response;

                    // Parsing runs on the thread pool through Task.Run, and its tuple is returned
                    // unchanged.
                    return await Task.Run<(int apiStatus, object respond)>(helper.ParseResponseAsync);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    return (404, "Error - request failed. " + e.Message);
                }
            }

            public static async Task<(int apiStatus, object respond)> FetchPageChatMessagesAsync(string fromId, string toId, string body, string title, string kind)
            {
                try
                {
                    // Same pattern as FetchMessagesByIdAsync, but it uses PendingResponseOne and
                    // its ReadResponseAsync.
                    var holder = new PendingResponseOne();

                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(ApiUtilities.BinaryD("Lbl_CheckYourInternetConnection"));

                    if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(ApiUtilities.BinaryD("Lbl_CheckYourInternetConnection"));

                    // Sends type "fetch" with the sender and recipient ids and the body, title and
                    // kind arguments as the message, name and kind fields.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("s", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "fetch"),
                        new KeyValuePair<string, string>("from_id", fromId),
                        new KeyValuePair<string, string>("to_id", toId),
                        new KeyValuePair<string, string>("message", body),
                        new KeyValuePair<string, string>("name", title),
                        new KeyValuePair<string, string>("kind", kind),
                    });

                    HttpResponseMessage response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.PageChatUrl + Current.AccessToken, formContent), 4);
                    // Must be set before ReadResponseAsync runs, since the holder is given no
                    // other reference to the response.
                    holder.Response = response;

                    return await Task.Run<(int apiStatus, object respond)>(holder.ReadResponseAsync);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    return (404, "Error - request failed. " + e.Message);
                }
            }
        }
    }
}
