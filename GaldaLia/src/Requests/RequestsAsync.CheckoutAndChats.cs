/*
 * Wraps the market checkout and the chat endpoints as form posts that return a status code with a
 * payload. CheckoutAsync checks LicenseState and the access token, posts through
 * ApiResponseParser.ExecuteWithRetry, and hands the response to CheckoutHandler. The Message
 * methods instead check Methods.CheckConnectivity and Current.Lang and send UserDetails.UserId.
 * They post inside a Polly policy that retries exceptions four times, two seconds apart, then test
 * the deserialized Status. They return 200 on Status 200, 400 on policy failure or any other
 * Status, and 404 with the exception message on a throw.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Android.App;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using Polly;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Message;
using GaldaLia.Classes.Product;
using GaldaLia.Classes.User;
using GetUserMessagesObject = GaldaLia.Classes.Message.UserMessagesObject;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Market
        {
            /// <summary>
            /// The six values are forwarded unchanged as value1 to value6, with the access token
            /// under user_id.
            /// </summary>
            public static async Task<(int respondCode, object result)> CheckoutAsync(string value1, string value2, string value3, string value4, string value5, string value6)
            {
                try
                {
                    // Created before the guards, but it is given a response only after the post
                    // completes.
                    var checkoutHandler = new CheckoutHandler();

                    // Both guard failures throw the same connectivity text, so a missing access
                    // token looks to the caller like a connection problem.
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(Application.Context.GetText(Resource.String.Lbl_CheckYourInternetConnection));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(Application.Context.GetText(Resource.String.Lbl_CheckYourInternetConnection));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("value1", value1),
                        new KeyValuePair<string, string>("value2", value2),
                        new KeyValuePair<string, string>("value3", value3),
                        new KeyValuePair<string, string>("value4", value4),
                        new KeyValuePair<string, string>("value5", value5),
                        new KeyValuePair<string, string>("value6", value6),
                    });

                    // The handler's Response is set before ConvertResponseAsync runs. Task.Run
                    // executes that conversion on the thread pool, and its tuple is returned as
                    // is.
                    checkoutHandler.Response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.MarketCheckout + Current.AccessToken, formContent), 4);
                    return await Task.Run<(int, object)>(checkoutHandler.ConvertResponseAsync);
                }
                catch (Exception e)
                {
                    // Unlike the call requests, the 404 payload here is the bare exception message
                    // with no prefix.
                    ApiTraceLogger.LogException(e, "CheckoutAsync", "RequestsAsync", 142);
                    return (404, e.Message);
                }
            }
        }

        public static partial class Message
        {
            /// <summary>
            /// userId goes out as new_user_id and status is passed through as given. The body is
            /// read as GetChatTypingStatusObject and returned with 200 only when its Status is 200.
            /// </summary>
            public static async Task<(int respondCode, object result)> SetChatTypingStatusAsync(string userId, string status)
            {
                try
                {
                    // Message requests check device connectivity and a non-empty Current.Lang
                    // instead of LicenseState. Both failures throw the same internet-connection
                    // text and return 404 through the catch.
                    if (!Methods.CheckConnectivity())
                        throw new Exception(Application.Context.GetText(Resource.String.Lbl_CheckYourInternetConnection));

                    if (string.IsNullOrEmpty(Current.Lang))
                        throw new Exception(Application.Context.GetText(Resource.String.Lbl_CheckYourInternetConnection));

                    // Filled inside the retried lambda. It stays null if every attempt throws, but
                    // that case returns early on OutcomeType.Failure below.
                    string result = null;
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", UserDetails.UserId),
                        new KeyValuePair<string, string>("new_user_id", userId),
                        new KeyValuePair<string, string>("status", status)
                    });

                    // Polly retries only on exceptions, so an HTTP error status that PostAsync
                    // returns without throwing is read as a normal body. Four retries after the
                    // first try means up to five posts and 8 seconds of waiting in total before a
                    // Failure outcome.
                    var ret = await Policy
                        .Handle<Exception>()
                        .WaitAndRetryAsync(4, retryAttempt => TimeSpan.FromSeconds(2))
                        .ExecuteAndCaptureAsync(async () =>
                        {
                            // The script name with its access_token= query prefix goes to
                            // GetEndPointMessages, and Current.AccessToken is appended to whatever
                            // that returns.
                            var response = await ApiResponseParser.Client.PostAsync(WoWonderTools.GetEndPointMessages("message_typing.php?access_token=") + Current.AccessToken, formContent);
                            result = await response.Content.ReadAsStringAsync();
                        });

                    // ExecuteAndCaptureAsync does not rethrow the last exception. It is reported
                    // here and its message returned with 400, not 404.
                    if (ret.Outcome == OutcomeType.Failure)
                    {
                        Methods.DisplayReportResultTrack(ret.FinalException);
                        return (400, ret.FinalException.Message);
                    }

                    // A body that is not JSON throws during deserialization, and one that
                    // deserializes to null makes reading Status throw; both end in the 404 catch.
                    var data = JsonConvert.DeserializeObject<GetChatTypingStatusObject>(result);
                    if (data.Status == 200)
                        return (200, data);

                    // On a non-200 Status the body is read again as ErrorObject and reported with
                    // the request form before the 400 is returned.
                    var errorData = JsonConvert.DeserializeObject<ErrorObject>(result);
                    Methods.DisplayReportResultTrack(formContent, result);
                    return (400, errorData);
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (404, e.Message);
                }
            }

            /// <summary>
            /// color is sent as custom_hex_color exactly as given, with userId as new_user_id; no
            /// format check happens here.
            /// </summary>
            public static async Task<(int respondCode, object result)> ChangeChatColorAsync(string userId, string color)
            {
                try
                {
                    if (!Methods.CheckConnectivity())
                        throw new Exception(Application.Context.GetText(Resource.String.Lbl_CheckYourInternetConnection));

                    if (string.IsNullOrEmpty(Current.Lang))
                        throw new Exception(Application.Context.GetText(Resource.String.Lbl_CheckYourInternetConnection));

                    string result = null;
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", UserDetails.UserId),
                        new KeyValuePair<string, string>("new_user_id", userId),
                        new KeyValuePair<string, string>("custom_hex_color", color)
                    });

                    // Same retry policy as the other Message requests: up to five posts, 2 seconds
                    // apart, retried on exceptions only.
                    var ret = await Policy
                        .Handle<Exception>()
                        .WaitAndRetryAsync(4, retryAttempt => TimeSpan.FromSeconds(2))
                        .ExecuteAndCaptureAsync(async () =>
                        {
                            var response = await ApiResponseParser.Client.PostAsync(WoWonderTools.GetEndPointMessages("change_chat_color.php?access_token=") + Current.AccessToken, formContent);
                            result = await response.Content.ReadAsStringAsync();
                        });

                    if (ret.Outcome == OutcomeType.Failure)
                    {
                        Methods.DisplayReportResultTrack(ret.FinalException);
                        return (400, ret.FinalException.Message);
                    }

                    // The body is read directly as ErrorObject, and that same object is returned
                    // with either 200 or 400. Callers tell the outcomes apart only by the code.
                    var data = JsonConvert.DeserializeObject<ErrorObject>(result);
                    if (data.Status == 200)
                        return (200, data);

                    Methods.DisplayReportResultTrack(formContent, result);
                    return (400, data);
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (404, e.Message);
                }
            }

            /// <summary>
            /// With the defaults, the request asks for data "all,users,pages,groups" and 20 each of
            /// users, groups and pages, each starting at offset 0. All paging values are strings
            /// and go out unparsed.
            /// </summary>
            public static async Task<(int respondCode, object result)> GetChatAsync(string dataType = "all,users,pages,groups", string userType = "", string userOffset = "0", string userLimit = "20", string groupOffset = "0", string groupLimit = "20", string pageOffset = "0", string pageLimit = "20")
            {
                try
                {
                    if (!Methods.CheckConnectivity())
                        throw new Exception(Application.Context.GetText(Resource.String.Lbl_CheckYourInternetConnection));

                    if (string.IsNullOrEmpty(Current.Lang))
                        throw new Exception(Application.Context.GetText(Resource.String.Lbl_CheckYourInternetConnection));

                    string result = null;
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", UserDetails.UserId),
                        new KeyValuePair<string, string>("user_type", userType),
                        new KeyValuePair<string, string>("data", dataType),
                        new KeyValuePair<string, string>("user_offset", userOffset),
                        new KeyValuePair<string, string>("user_limit", userLimit),
                        new KeyValuePair<string, string>("group_offset", groupOffset),
                        new KeyValuePair<string, string>("group_limit", groupLimit),
                        new KeyValuePair<string, string>("page_offset", pageOffset),
                        new KeyValuePair<string, string>("page_limit", pageLimit)
                    });

                    var ret = await Policy
                        .Handle<Exception>()
                        .WaitAndRetryAsync(4, retryAttempt => TimeSpan.FromSeconds(2))
                        .ExecuteAndCaptureAsync(async () =>
                        {
                            // The chat list comes from system_chat_data.php; each retry posts the
                            // same form again.
                            var response = await ApiResponseParser.Client.PostAsync(WoWonderTools.GetEndPointMessages("system_chat_data.php?access_token=") + Current.AccessToken, formContent);
                            result = await response.Content.ReadAsStringAsync();
                        });

                    if (ret.Outcome == OutcomeType.Failure)
                    {
                        Methods.DisplayReportResultTrack(ret.FinalException);
                        return (400, ret.FinalException.Message);
                    }

                    // A 200 payload is a GetChatsObject, the same type that the archived and
                    // pinned chat requests below return.
                    var data = JsonConvert.DeserializeObject<GetChatsObject>(result);
                    if (data.Status == 200)
                        return (200, data);

                    // Failures are read again as ErrorObject so that the 400 payload has the error
                    // shape rather than the chat-list shape.
                    var errorData = JsonConvert.DeserializeObject<ErrorObject>(result);
                    Methods.DisplayReportResultTrack(formContent, result);
                    return (400, errorData);
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (404, e.Message);
                }
            }

            /// <summary>
            /// Sends the message id as id. Both the 200 and the 400 cases carry the ErrorObject
            /// read from the body.
            /// </summary>
            public static async Task<(int respondCode, object result)> DeleteMessageAsync(string id)
            {
                try
                {
                    if (!Methods.CheckConnectivity())
                        throw new Exception(Application.Context.GetText(Resource.String.Lbl_CheckYourInternetConnection));

                    if (string.IsNullOrEmpty(Current.Lang))
                        throw new Exception(Application.Context.GetText(Resource.String.Lbl_CheckYourInternetConnection));

                    string result = null;
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", UserDetails.UserId),
                        new KeyValuePair<string, string>("id", id),
                    });

                    var ret = await Policy
                        .Handle<Exception>()
                        .WaitAndRetryAsync(4, retryAttempt => TimeSpan.FromSeconds(2))
                        .ExecuteAndCaptureAsync(async () =>
                        {
                            // Posted to delete_message.php; the same form goes out again on each
                            // retry.
                            var response = await ApiResponseParser.Client.PostAsync(WoWonderTools.GetEndPointMessages("delete_message.php?access_token=") + Current.AccessToken, formContent);
                            result = await response.Content.ReadAsStringAsync();
                        });

                    if (ret.Outcome == OutcomeType.Failure)
                    {
                        Methods.DisplayReportResultTrack(ret.FinalException);
                        return (400, ret.FinalException.Message);
                    }

                    // Only Status is checked; the rest of the ErrorObject is passed back to the
                    // caller untouched.
                    var data = JsonConvert.DeserializeObject<ErrorObject>(result);

                    if (data.Status == 200)
                        return (200, data);

                    Methods.DisplayReportResultTrack(formContent, result);
                    return (400, data);
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (404, e.Message);
                }
            }

            /// <summary>
            /// By default before_message_id and after_message_id are "0", limit is "50" and
            /// message_id is empty. All five go out as strings without checks, with id as
            /// recipient_id.
            /// </summary>
            public static async Task<(int respondCode, object result)> FetchUserMessagesAsync(string id, string beforeMessageId = "0", string afterMessageId = "0", string limit = "50", string messageId = "")
            {
                try
                {
                    if (!Methods.CheckConnectivity())
                        throw new Exception(Application.Context.GetText(Resource.String.Lbl_CheckYourInternetConnection));

                    if (string.IsNullOrEmpty(Current.Lang))
                        throw new Exception(Application.Context.GetText(Resource.String.Lbl_CheckYourInternetConnection));

                    string result = null;
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", UserDetails.UserId),
                        new KeyValuePair<string, string>("recipient_id", id),
                        new KeyValuePair<string, string>("before_message_id", beforeMessageId),
                        new KeyValuePair<string, string>("after_message_id", afterMessageId),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("message_id", messageId),
                    });

                    var ret = await Policy
                        .Handle<Exception>()
                        .WaitAndRetryAsync(4, retryAttempt => TimeSpan.FromSeconds(2))
                        .ExecuteAndCaptureAsync(async () =>
                        {
                            // Each attempt overwrites result, so only the body of the last attempt
                            // that completed is parsed.
                            var response = await ApiResponseParser.Client.PostAsync(WoWonderTools.GetEndPointMessages("fetch_user_msg.php?access_token=") + Current.AccessToken, formContent);
                            result = await response.Content.ReadAsStringAsync();
                        });

                    if (ret.Outcome == OutcomeType.Failure)
                    {
                        Methods.DisplayReportResultTrack(ret.FinalException);
                        return (400, ret.FinalException.Message);
                    }

                    // GetUserMessagesObject is the alias for Classes.Message.UserMessagesObject
                    // set by the using directive at the top.
                    var data = JsonConvert.DeserializeObject<GetUserMessagesObject>(result);

                    if (data.Status == 200)
                        return (200, data);

                    // The 400 payload is an ErrorObject parsed from the same body, reported with
                    // the form first.
                    var errorData = JsonConvert.DeserializeObject<ErrorObject>(result);
                    Methods.DisplayReportResultTrack(formContent, result);
                    return (400, errorData);
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (404, e.Message);
                }
            }

            /// <summary>
            /// Sends the other user as recipient_id to delete_user_messages.php. Success and
            /// failure both carry the ErrorObject read from the body.
            /// </summary>
            public static async Task<(int respondCode, object result)> DeleteConversationAsync(string userId)
            {
                try
                {
                    if (!Methods.CheckConnectivity())
                        throw new Exception(Application.Context.GetText(Resource.String.Lbl_CheckYourInternetConnection));

                    if (string.IsNullOrEmpty(Current.Lang))
                        throw new Exception(Application.Context.GetText(Resource.String.Lbl_CheckYourInternetConnection));

                    string result = null;
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", UserDetails.UserId),
                        new KeyValuePair<string, string>("recipient_id", userId),
                    });

                    var ret = await Policy
                        .Handle<Exception>()
                        .WaitAndRetryAsync(4, retryAttempt => TimeSpan.FromSeconds(2))
                        .ExecuteAndCaptureAsync(async () =>
                        {
                            var response = await ApiResponseParser.Client.PostAsync(WoWonderTools.GetEndPointMessages("delete_user_messages.php?access_token=") + Current.AccessToken, formContent);
                            result = await response.Content.ReadAsStringAsync();
                        });

                    if (ret.Outcome == OutcomeType.Failure)
                    {
                        Methods.DisplayReportResultTrack(ret.FinalException);
                        return (400, ret.FinalException.Message);
                    }

                    // As in DeleteMessageAsync, the single ErrorObject decides the code and is
                    // itself the payload.
                    var data = JsonConvert.DeserializeObject<ErrorObject>(result);

                    if (data.Status == 200)
                        return (200, data);

                    Methods.DisplayReportResultTrack(formContent, result);
                    return (400, data);
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (404, e.Message);
                }
            }

            /// <summary>
            /// option must contain the keys ConversationUserID, GroupID, MsgType and Duration. A
            /// missing key makes the Dictionary indexer throw KeyNotFoundException, which the catch
            /// returns as 404 before any request is sent.
            /// </summary>
            public static async Task<(int respondCode, object result)> MuteChatsInfoAsync(string chatId, string type, Dictionary<string, string> option)
            {
                try
                {
                    if (!Methods.CheckConnectivity())
                        throw new Exception(Application.Context.GetText(Resource.String.Lbl_CheckYourInternetConnection));

                    if (string.IsNullOrEmpty(Current.Lang))
                        throw new Exception(Application.Context.GetText(Resource.String.Lbl_CheckYourInternetConnection));

                    string result = null;
                    // The four option values are copied into the form alongside type, which is
                    // passed through as given.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", UserDetails.UserId),
                        new KeyValuePair<string, string>("type", type),
                        new KeyValuePair<string, string>("conversation_user_id", option["ConversationUserID"]),
                        new KeyValuePair<string, string>("group_id", option["GroupID"]),
                        new KeyValuePair<string, string>("msg_type", option["MsgType"]),
                        new KeyValuePair<string, string>("duration", option["Duration"]),
                    });

                    var ret = await Policy
                        .Handle<Exception>()
                        .WaitAndRetryAsync(4, retryAttempt => TimeSpan.FromSeconds(2))
                        .ExecuteAndCaptureAsync(async () =>
                        {
                            var response = await ApiResponseParser.Client.PostAsync(WoWonderTools.GetEndPointMessages("mute_chat.php?access_token=") + Current.AccessToken, formContent);
                            result = await response.Content.ReadAsStringAsync();
                        });

                    if (ret.Outcome == OutcomeType.Failure)
                    {
                        Methods.DisplayReportResultTrack(ret.FinalException);
                        return (400, ret.FinalException.Message);
                    }

                    // The mute result is judged only by Status; the same ErrorObject is returned
                    // with 200 or 400.
                    var data = JsonConvert.DeserializeObject<ErrorObject>(result);

                    if (data.Status == 200)
                        return (200, data);

                    Methods.DisplayReportResultTrack(formContent, result);
                    return (400, data);
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (404, e.Message);
                }
            }

            /// <summary>
            /// Takes no arguments. It sends type "get" to archive_chat.php and returns a
            /// GetChatsObject on Status 200.
            /// </summary>
            public static async Task<(int respondCode, object result)> GetArchivedChatsAsync()
            {
                try
                {
                    if (!Methods.CheckConnectivity())
                        throw new Exception(Application.Context.GetText(Resource.String.Lbl_CheckYourInternetConnection));

                    if (string.IsNullOrEmpty(Current.Lang))
                        throw new Exception(Application.Context.GetText(Resource.String.Lbl_CheckYourInternetConnection));

                    string result = null;
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", UserDetails.UserId),
                        new KeyValuePair<string, string>("type", "get"),
                    });

                    var ret = await Policy
                        .Handle<Exception>()
                        .WaitAndRetryAsync(4, retryAttempt => TimeSpan.FromSeconds(2))
                        .ExecuteAndCaptureAsync(async () =>
                        {
                            var response = await ApiResponseParser.Client.PostAsync(WoWonderTools.GetEndPointMessages("archive_chat.php?access_token=") + Current.AccessToken, formContent);
                            result = await response.Content.ReadAsStringAsync();
                        });

                    // An exhausted retry policy returns 400 with the last exception's message,
                    // while other exceptions return 404 from the catch.
                    if (ret.Outcome == OutcomeType.Failure)
                    {
                        Methods.DisplayReportResultTrack(ret.FinalException);
                        return (400, ret.FinalException.Message);
                    }

                    var data = JsonConvert.DeserializeObject<GetChatsObject>(result);
                    if (data.Status == 200)
                        return (200, data);

                    var errorData = JsonConvert.DeserializeObject<ErrorObject>(result);
                    Methods.DisplayReportResultTrack(formContent, result);
                    return (400, errorData);
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (404, e.Message);
                }
            }

            /// <summary>
            /// Same request as GetArchivedChatsAsync except that it posts to pin_chat.php. Both
            /// send type "get" and parse a GetChatsObject.
            /// </summary>
            public static async Task<(int respondCode, object result)> GetPinChatsAsync()
            {
                try
                {
                    if (!Methods.CheckConnectivity())
                        throw new Exception(Application.Context.GetText(Resource.String.Lbl_CheckYourInternetConnection));

                    if (string.IsNullOrEmpty(Current.Lang))
                        throw new Exception(Application.Context.GetText(Resource.String.Lbl_CheckYourInternetConnection));

                    string result = null;
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", UserDetails.UserId),
                        new KeyValuePair<string, string>("type", "get"),
                    });

                    var ret = await Policy
                        .Handle<Exception>()
                        .WaitAndRetryAsync(4, retryAttempt => TimeSpan.FromSeconds(2))
                        .ExecuteAndCaptureAsync(async () =>
                        {
                            var response = await ApiResponseParser.Client.PostAsync(WoWonderTools.GetEndPointMessages("pin_chat.php?access_token=") + Current.AccessToken, formContent);
                            result = await response.Content.ReadAsStringAsync();
                        });

                    if (ret.Outcome == OutcomeType.Failure)
                    {
                        Methods.DisplayReportResultTrack(ret.FinalException);
                        return (400, ret.FinalException.Message);
                    }

                    // An empty or null result at this point fails the Status read and is returned
                    // as 404 by the catch below.
                    var data = JsonConvert.DeserializeObject<GetChatsObject>(result);

                    if (data.Status == 200)
                        return (200, data);

                    // As in the other list requests, a non-200 Status is reported together with
                    // the form and returned as a separately parsed ErrorObject.
                    var errorData = JsonConvert.DeserializeObject<ErrorObject>(result);
                    Methods.DisplayReportResultTrack(formContent, result);
                    return (400, errorData);
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (404, e.Message);
                }
            }
        }
    }
}
