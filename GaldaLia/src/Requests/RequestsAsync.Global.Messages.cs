/*
 * Sends three POST calls around messages and reactions. The first pairs the stored token with a
 * recipient id, the second sends a reaction of a given type for a post, and the third fetches
 * messages, optionally narrowed to one message id. All three check the license and the stored
 * access-token setting, send the GetToken value under the user_id key, and post through
 * ApiResponseParser.ExecuteWithRetry with Current.AccessToken appended. They then switch on the
 * parsed Status. Status 200 returns the object after a second license check; any other status, or
 * a body that parses to null, returns an ErrorObject after SendFormUrlEncodedAsync, and every
 * exception becomes (404, "Error get-message " + message).
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Global
        {
            /// <summary>SetMessageAsync</summary>
            public static async Task<(int Code, object Data)> SetMessageAsync(string recipientId)
            {
                // Guard failures throw inside the try, so callers see them as 404 results, never
                // as exceptions.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("WrongModifyKingForFeatureUnavailable"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("NoLoginAccountFound"));

                    var data = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("user_id", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("recipient_id", recipientId),
                    };

                    var content = new FormUrlEncodedContent(data);
                    // The lambda lets ExecuteWithRetry start the post to SetMessageUrl itself,
                    // with the same content each time.
                    var respond = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.SetMessageUrl + Current.AccessToken, content), 4);
                    var result = await respond.Content.ReadAsStringAsync();
                    // The reply is parsed as CodeObject, while the other two methods here use
                    // MessageObject.
                    var obj = JsonConvert.DeserializeObject<CodeObject>(result);

                    switch (obj?.Status)
                    {
                        case 200:
                            {
                                // Rechecking after the await means a license that became invalid
                                // mid-request still turns a 200 reply into a 404.
                                if (!ApiTraceLogger.LicenseState.IsValid)
                                    throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("WrongModifyKingForFeatureUnavailable"));

                                return (200, obj);
                            }
                        default:
                            {
                                var errorMessage = JsonConvert.DeserializeObject<ErrorObject>(result);
                                // The label is "set-message" + "ASYNC", that is
                                // "set-messageASYNC", and the catch below logs under the same
                                // label.
                                await ApiTraceLogger.SendFormUrlEncodedAsync(content, result, "set-message" + "ASYNC");

                                return (400, errorMessage);
                            }
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "set-message" + "ASYNC", "", 1937);
                    return (404, "Error get-message " + e.Message);
                }
            }

            /// <summary>SetReactionAsync</summary>
            public static async Task<(int Code, object Data)> SetReactionAsync(string postId, string reactionType)
            {
                // SetReactionAsync posts to ApiBaseUrl with action fixed to "reaction". postId and
                // reactionType are passed through without any check.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("WrongModifyKingForFeatureUnavailable"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("NoLoginAccountFound"));

                    var list = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("user_id", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("action", "reaction"),
                        new KeyValuePair<string, string>("post_id", postId),
                        new KeyValuePair<string, string>("reaction", reactionType),
                    };

                    var content = new FormUrlEncodedContent(list);
                    var respond = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.ApiBaseUrl + Current.AccessToken, content), 4);
                    var result = await respond.Content.ReadAsStringAsync();

                    // Parsed as MessageObject; a null result from an empty body falls to the
                    // default branch and is reported as 400.
                    var obj = JsonConvert.DeserializeObject<MessageObject>(result);
                    switch (obj?.Status)
                    {
                        case 200:
                            {
                                if (!ApiTraceLogger.LicenseState.IsValid)
                                    throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("WrongModifyKingForFeatureUnavailable"));

                                return (200, obj);
                            }
                        default:
                            {
                                var errorMessage = JsonConvert.DeserializeObject<ErrorObject>(result);
                                // Logged under "reactionASYNC" both here and in the catch.
                                await ApiTraceLogger.SendFormUrlEncodedAsync(content, result, "reaction" + "ASYNC");
                                return (400, errorMessage);
                            }
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "reaction" + "ASYNC", "", 1399);
                    return (404, "Error get-message " + e.Message);
                }
            }

            /// <summary>GetMessageAsync</summary>
            public static async Task<(int Code, object Data)> GetMessageAsync(string messageId)
            {
                // GetMessageAsync has the same guards and status handling as the other two
                // methods; only its form differs.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("WrongModifyKingForFeatureUnavailable"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("NoLoginAccountFound"));

                    var list = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("user_id", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                    };

                    // message_id is sent only when one is given. Example: GetMessageAsync("")
                    // posts only user_id, while GetMessageAsync("42") posts user_id and
                    // message_id=42.
                    if (!string.IsNullOrEmpty(messageId))
                        list.Add(new KeyValuePair<string, string>("message_id", messageId));

                    var content = new FormUrlEncodedContent(list);
                    // Posts to GetMessageUrl, with the form reused for each call ExecuteWithRetry
                    // makes.
                    var respond = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GetMessageUrl + Current.AccessToken, content), 4);
                    var result = await respond.Content.ReadAsStringAsync();

                    var obj = JsonConvert.DeserializeObject<MessageObject>(result);
                    switch (obj?.Status)
                    {
                        case 200:
                            {
                                if (!ApiTraceLogger.LicenseState.IsValid)
                                    throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("WrongModifyKingForFeatureUnavailable"));

                                return (200, obj);
                            }
                        default:
                            {
                                var errorMessage = JsonConvert.DeserializeObject<ErrorObject>(result);
                                // Traced under "get-messageASYNC", the same label the catch uses.
                                await ApiTraceLogger.SendFormUrlEncodedAsync(content, result, "get-message" + "ASYNC");
                                return (400, errorMessage);
                            }
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "get-message" + "ASYNC", "", 1212);
                    return (404, "Error get-message " + e.Message);
                }
            }
        }
    }
}
