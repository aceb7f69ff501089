/*
 * Three comment calls share one endpoint, InitializeWoWonder.ApiEndpoints.ApiUrl, and differ only
 * in the form they send: GetPostComments, PostComment and GetCommentReply. Each checks
 * ApiTraceLogger.LicenseState.IsValid and the stored access-token setting. It then builds a form
 * from its arguments plus one extra field chosen by a switch on an argument. The form is POSTed
 * through ApiResponseParser.ExecuteWithRetry, and api_status is read from the JSON reply with
 * JObject. A status of "200" yields 200 with a CodeObject, any other status yields 400 with a
 * MessageObject or ErrorObject, and any exception yields 404 with "Error " plus the message.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GaldaLia.Classes.Global;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Comment
        {
            public static async Task<(int apiStatus, dynamic respond)> GetPostComments(string postId, string comment, string commentId = "")
            {
                // Guard failures throw plain English messages that the catch prefixes with "Error
                // ". For example, with no token the caller sees "Error you are not login!" with
                // status 404.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(@"this connection experience problem with loading ConnectivitySystem !");

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new Exception(@"you are not login!");

                    // The type field repeats the comment argument, which also chooses the extra
                    // field below.
                    List<KeyValuePair<string, string>> formContent = new List<KeyValuePair<string, string>>
                        {
                            new KeyValuePair<string, string>("post_id", postId),
                            new KeyValuePair<string, string>("user_id", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                            new KeyValuePair<string, string>("type", comment)
                        };


                    // Example: comment "Paginate" with commentId "20" adds offset=20, and comment
                    // "Add" sends commentId as text. Any other value sends only post_id, user_id
                    // and type. Paginate with the default commentId sends an empty offset value.
                    switch (comment)
                    {
                        case "Paginate":
                            formContent.Add(new KeyValuePair<string, string>("offset", commentId));
                            break;
                        case "Add":
                            formContent.Add(new KeyValuePair<string, string>("text", commentId));
                            break;
                    }


                    var formData = new FormUrlEncodedContent(formContent);

                    // All three methods here post to the same ApiUrl with the access token
                    // appended; only the form differs.
                    var response = await global::ApiResponseParser.ExecuteWithRetry(() => global::ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.ApiUrl + Current.AccessToken, formData), 4);
                    string respond = await response.Content.ReadAsStringAsync();
                    // api_status is read as text, so a JSON number 200 and a string "200" both
                    // pass. A missing key defaults to "400". A body that is not a JSON object
                    // makes JObject.Parse throw, which gives 404.
                    var apiStatus = JObject.Parse(respond)["api_status"]?.ToString() ?? "400";
                    if (apiStatus == "200")
                    {
                        var respond1 = JsonConvert.DeserializeObject<CodeObject>(respond);
                        return (200, respond1);
                    }

                    // Non-200 replies are parsed as MessageObject and, unlike PostComment, are not
                    // sent to the trace logger.
                    var respond2 = JsonConvert.DeserializeObject<MessageObject>(respond);
                    return (400, respond2);

                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception, "Comment", "GetPostComments", 352);
                    return (404, "Error " + exception.Message);
                }
            }

            public static async Task<(int apiStatus, dynamic respond)> PostComment(string postId, string text)
            {
                // Same guards and status handling as GetPostComments, except failed replies are
                // parsed as ErrorObject and traced.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(@"this connection experience problem with loading ConnectivitySystem !");

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new Exception(@"you are not login!");

                   
                        // text is both the comment body and the switch key below.
                        var formContent = new List<KeyValuePair<string, string>>
                        {
                            new KeyValuePair<string, string>("post_id", postId),
                            new KeyValuePair<string, string>("user_id", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                            new KeyValuePair<string, string>("text", text)
                        };

                    // For text "Paginate", another post_id pair with postId is appended after the
                    // first. For "Add", postId is also sent as comment_id. Any other text adds
                    // nothing.
                    switch (text)
                    {
                        case "Paginate":
                            formContent.Add(new KeyValuePair<string, string>("post_id", postId));
                            break;
                        case "Add":
                            formContent.Add(new KeyValuePair<string, string>("comment_id", postId));
                            break;
                    }


                    var formData = new FormUrlEncodedContent(formContent);

                    var response = await global::ApiResponseParser.ExecuteWithRetry(() => global::ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.ApiUrl + Current.AccessToken, formData), 4);
                    string respond = await response.Content.ReadAsStringAsync();
                    var apiStatus = JObject.Parse(respond)["api_status"]?.ToString() ?? "400";
                    if (apiStatus == "200")
                    {
                        var respond1 = JsonConvert.DeserializeObject<CodeObject>(respond);
                        return (200, respond1);
                    }

                    var respond2 = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    // The failing form and raw reply go to the trace logger under the PostComment
                    // label before 400 is returned.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formData, respond, "PostComment");
                    return (400, respond2);

                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception, "PostComment", "PostComment", 295);
                    return (404, "Error " + exception.Message);
                }
            }

            public static async Task<(int apiStatus, dynamic respond)> GetCommentReply(string commentId, string offset)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(@"this connection experience problem with loading ConnectivitySystem !");

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new Exception(@"you are not login!");

                    // No post_id is sent here, so replies are requested by comment_id alone.
                    var formContent = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("user_id", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("comment_id", commentId)
                    };

                    // The default label comes first, but C# still matches the "Add" case.
                    // commentId "Add" sends offset as text. Any other commentId, such as "15",
                    // sends offset as offset.
                    switch (commentId)
                    {
                        default:
                            formContent.Add(new KeyValuePair<string, string>("offset", offset));
                            break;
                        case "Add":
                            formContent.Add(new KeyValuePair<string, string>("text", offset));
                            break;
                    }

                    var formData = new FormUrlEncodedContent(formContent);

                    var response = await global::ApiResponseParser.ExecuteWithRetry(() => global::ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.ApiUrl + Current.AccessToken, formData), 4);
                    string respond = await response.Content.ReadAsStringAsync();
                    // Same parsing rule as GetPostComments: "200" as a number or string succeeds,
                    // and anything else returns 400 with a MessageObject.
                    var apiStatus = JObject.Parse(respond)["api_status"]?.ToString() ?? "400";
                    if (apiStatus == "200")
                    {
                        var respond1 = JsonConvert.DeserializeObject<CodeObject>(respond);
                        return (200, respond1);
                    }

                    var respond2 = JsonConvert.DeserializeObject<MessageObject>(respond);
                    return (400, respond2);

                }
                catch (Exception exception)
                {
                    // Logged under the GetCommentReply tags. The caller gets 404 and "Error " plus
                    // the exception message.
                    ApiTraceLogger.LogException(exception, "GetCommentReply", "GetCommentReply", 407);
                    return (404, "Error " + exception.Message);
                }
            }
        }
    }
}
