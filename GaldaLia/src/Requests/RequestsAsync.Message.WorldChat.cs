/*
 * Loads chat messages and conversation lists by posting the user's token and a paging value to
 * several endpoints. GetWorldChat, CheckForMessagesProStart and GetWorldChatMore share one
 * pattern: they check LicenseState.IsLoggedIn and the stored token, post through ExecuteWithRetry,
 * then branch on the HTTP success flag and pass the body's Status through as the result code.
 * GetConversations instead judges success by a body Status of 200 and traces failures with the
 * form. In all four methods, any thrown exception is logged and returned as 404 with
 * ApplicationSettings.FailRespondExceptionMessage in front.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.User;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Message
        {
            //========================= Message ==========================
            public static async Task<(int respondCode, object respond)> GetWorldChat(string messageId)
            {
                // The login and token checks throw so the catch returns the same (404, text) tuple
                // for them as for network or parse failures.
                try
                {
                    // A switch on a bool with only a false case acts as an if: a logged-out state
                    // throws with NoConnectionException as the message, and true falls through to
                    // the request.
                    switch (ApiTraceLogger.LicenseState.IsLoggedIn)
                    {
                        case false:
                            throw new Exception(ApplicationSettings.NoConnectionException);
                    }

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(ApplicationSettings.NoUserToken);
                    // The form carries the value GetToken returns under user_id and the caller's
                    // messageId; a null or empty messageId is sent as given.
                    var request = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("message_id", messageId),
                    });

                    // The lambda lets ExecuteWithRetry start the post again; each attempt reuses
                    // this content and URL.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.LoadMessages + Current.AccessToken, request), 4);
                    // Reading and parsing run inside Task.Run, so they happen on a thread-pool
                    // thread. The tuple the lambda returns is what this method returns.
                    return await Task.Run(async () =>
                    {
                        switch (response.IsSuccessStatusCode)
                        {
                            case true:
                                {
                                    string json = await response.Content.ReadAsStringAsync();
                                    MessageObject data = Newtonsoft.Json.JsonConvert.DeserializeObject<MessageObject>(json);
                                    // On HTTP success the result code is whatever Status the body
                                    // holds, not a fixed 200. A body with Status 304 returns (304,
                                    // data), and a body that parses to null returns (400, null).
                                    return new ValueTuple<int, object>(data?.Status ?? 400, data);
                                }
                            // Any non-success HTTP status reads the body as an ErrorObject. A body
                            // that is not valid JSON makes DeserializeObject throw, which the
                            // outer catch turns into 404. No trace is sent on this path.
                            default:
                                {
                                    string json = await response.Content.ReadAsStringAsync();
                                    var errorObject = Newtonsoft.Json.JsonConvert.DeserializeObject<ErrorObject>(json);
                                    return new ValueTuple<int, object>(400, errorObject);
                                }
                        }
                    });
                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception);
                    return new ValueTuple<int, object>(404, ApplicationSettings.FailRespondExceptionMessage + exception.Message);
                }
            }

            /// <summary>
            /// Same flow as GetWorldChat, but with only the user_id field, posted to
            /// CheckForNewMessages. Its result code also comes from the body Status, so callers
            /// must not assume 200 on success.
            /// </summary>
            public static async Task<(int respondCode, object respond)> CheckForMessagesProStart()
            {
                try
                {
                    switch (ApiTraceLogger.LicenseState.IsLoggedIn)
                    {
                        case false:
                            throw new Exception(ApplicationSettings.NoConnectionException);
                    }

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(ApplicationSettings.NoUserToken);
                    var request = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.CheckForNewMessages + Current.AccessToken, request), 4);
                    return await Task.Run(async () =>
                    {
                        switch (response.IsSuccessStatusCode)
                        {
                            case true:
                                {
                                    string json = await response.Content.ReadAsStringAsync();
                                    MessageObject data = Newtonsoft.Json.JsonConvert.DeserializeObject<MessageObject>(json);
                                    return new ValueTuple<int, object>(data?.Status ?? 400, data);
                                }
                            default:
                                {
                                    string json = await response.Content.ReadAsStringAsync();
                                    var errorObject = Newtonsoft.Json.JsonConvert.DeserializeObject<ErrorObject>(json);
                                    return new ValueTuple<int, object>(400, errorObject);
                                }
                        }
                    });
                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception);
                    return new ValueTuple<int, object>(404, ApplicationSettings.FailRespondExceptionMessage + exception.Message);
                }
            }

            /// <summary>
            /// Paging variant: offset is forwarded unchanged together with user_id to
            /// LoadMoreMessages, and the result mapping matches GetWorldChat.
            /// </summary>
            public static async Task<(int respondCode, object respond)> GetWorldChatMore(string offset)
            {
                try
                {
                    switch (ApiTraceLogger.LicenseState.IsLoggedIn)
                    {
                        case false:
                            throw new Exception(ApplicationSettings.NoConnectionException);
                    }

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(ApplicationSettings.NoUserToken);
                    var request = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("offset", offset),
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.LoadMoreMessages + Current.AccessToken, request), 4);
                    return await Task.Run(async () =>
                    {
                        switch (response.IsSuccessStatusCode)
                        {
                            case true:
                                {
                                    string json = await response.Content.ReadAsStringAsync();
                                    MessageObject data = Newtonsoft.Json.JsonConvert.DeserializeObject<MessageObject>(json);
                                    return new ValueTuple<int, object>(data?.Status ?? 400, data);
                                }
                            default:
                                {
                                    string json = await response.Content.ReadAsStringAsync();
                                    var errorObject = Newtonsoft.Json.JsonConvert.DeserializeObject<ErrorObject>(json);
                                    return new ValueTuple<int, object>(400, errorObject);
                                }
                        }
                    });
                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception);
                    return new ValueTuple<int, object>(404, ApplicationSettings.FailRespondExceptionMessage + exception.Message);
                }
            }

            public static async Task<(int respondCode, object respond)> GetConversations(string beforeMessageId)
            {
                try
                {
                    switch (ApiTraceLogger.LicenseState.IsLoggedIn)
                    {
                        case false:
                            throw new Exception(ApplicationSettings.NoConnectionException);
                    }

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(ApplicationSettings.NoUserToken);
                    // new_conversations is always sent as "1"; beforeMessageId is forwarded
                    // unchanged.
                    var request = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("before_message_id", beforeMessageId),
                        new KeyValuePair<string, string>("new_conversations", "1")
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.LoadChats + Current.AccessToken, request), 4);
                    // Here the HTTP status is not examined: the body is parsed whatever the
                    // response code, and only a body Status of 200 counts as success.
                    string json = await response.Content.ReadAsStringAsync();
                    MessageObject data = Newtonsoft.Json.JsonConvert.DeserializeObject<MessageObject>(json);
                    if (data?.Status == 200)
                        return new ValueTuple<int, object>(200, data);

                    var errorObject = Newtonsoft.Json.JsonConvert.DeserializeObject<ErrorObject>(json);
                    // Unlike Delete_Message, SendAsync and DeleteAsync, this call passes no method
                    // name to the trace logger.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(request, json);
                    return new ValueTuple<int, object>(400, errorObject);
                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception);
                    return new ValueTuple<int, object>(404, ApplicationSettings.FailRespondExceptionMessage + exception.Message);
                }
            }
        }
    }
}
