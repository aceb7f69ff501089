/*
 * Talks to the page-message API under WebsiteUrl to list page chats, fetch a page's messages,
 * fetch specific messages, send a message with an optional file, and delete a chat. Each method
 * checks the license state and stored token, then builds key/value pairs that begin with the "s"
 * token. It posts them through ApiResponseParser.ExecuteWithRetry on the shared client. The list,
 * send and delete calls parse the reply here into MessageObject or ErrorObject and log failed
 * exchanges through ApiTraceLogger with an operation tag. The two fetch calls hand the raw
 * response to ApiResponseParser.ParseMediaResponse.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using MimeTypes;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using static GaldaLia.InitializeWoWonder;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class PageChat
        {
            /// <summary>
            /// Pages through the page-chat list. Limit and offset are passed as strings and sent
            /// unchanged.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> GetPageChatListAsync(string limit, string offset)
            {
                // The URL is built before the try, so it is in scope for the whole method.
                string url = WebsiteUrl + "/api/get-page-messages-list";
                try
                {
                    // A failed license state or an empty token setting throws into the catch,
                    // which returns (404, exception.Message) without any request being sent.
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(""));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey))) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(""));

                    // The "s" token comes first, followed by the paging values, and the array is
                    // posted as a form-encoded body.
                    var dataMultiPartDic = new KeyValuePair<string, string>[]
                    {
                        new KeyValuePair<string, string>("s", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("offset", offset),
                    };

                    var content = new FormUrlEncodedContent(dataMultiPartDic);
                    // ExecuteWithRetry gets a lambda, so each attempt calls PostAsync again with
                    // the same content object. The 4 is its count argument.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(url, content), 4);

                    //Get Respond result  
                    var respond = await response.Content.ReadAsStringAsync();
                    // JsonConvert returns null for an empty body, and the null-conditional check
                    // below then routes that case to the error path.
                    var json1 = JsonConvert.DeserializeObject<MessageObject>(respond);

                    // Only a parsed Status of exactly 200 counts as success. Any other value, or a
                    // null object, falls through to the error parse.
                    if (json1?.Status == 200)
                    {
                        return (200, json1);
                    }

                    // The same raw text is parsed as an ErrorObject. A parse exception lands in
                    // the catch and becomes a 404.
                    ErrorObject errorJson = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    // The request form, raw reply and tag "GetPageChatList" are logged before the
                    // 400 result is returned.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(content, respond, "GetPageChatList");
                    return (400, errorJson);
                }
                catch (Exception exception)
                {
                    // The tag names the failing call in the log, and the caller receives only the
                    // exception message with code 404.
                    ApiTraceLogger.LogException(exception, "GetPageChatList", "", 0);
                    return (404, exception.Message);
                }
            }

            /// <summary>
            /// Defaults of "0" for both message-id bounds and "35" for limit are sent unless the
            /// caller overrides them. All values travel as strings.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> FetchPageChatMessagesAsync(string pageId, string id, string beforeMessageId = "0", string afterMessageId = "0", string limit = "35")
            {
                string url = WebsiteUrl + "/api/get-page-messages-data";
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(""));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey))) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(""));

                    // The before_message_id and after_message_id fields are always present,
                    // holding "0" when the caller gives nothing.
                    var dataMultiPartDic = new KeyValuePair<string, string>[]
                    {
                        new KeyValuePair<string, string>("s", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("page_id", pageId),
                        new KeyValuePair<string, string>("id", id),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("before_message_id", beforeMessageId),
                        new KeyValuePair<string, string>("after_message_id", afterMessageId),
                    };

                    var content = new FormUrlEncodedContent(dataMultiPartDic);
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(url, content), 4);

                    // Status and result come entirely from ParseMediaResponse, run on the thread
                    // pool. This method adds no 200/400 mapping of its own.
                    return await Task.Run(() => ApiResponseParser.ParseMediaResponse(response));
                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception, "GetPageChatMessage", "", 0);
                    return (404, exception.Message);
                }
            }

            /// <summary>
            /// The messageId argument is sent as the plural "ids" field, so the caller's string is
            /// passed through as given.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> FetchMessagesByIdAsync(string pageId, string messageId)
            {
                string url = WebsiteUrl + "/api/get-page-message-by-ids";

                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(""));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(""));

                    var dataMultiPartDic = new KeyValuePair<string, string>[]
                    {
                        new KeyValuePair<string, string>("s", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("page_id", pageId),
                        new KeyValuePair<string, string>("ids", messageId),
                    };

                    var content = new FormUrlEncodedContent(dataMultiPartDic);
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(url, content), 4);

                    return await Task.Run(() => ApiResponseParser.ParseMediaResponse(response));
                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception, "GetMessagesByIds", "", 0);
                    return (404, exception.Message);
                }
            }

            /// <summary>
            /// Every optional field defaults to an empty string and is always sent. When filePath
            /// is non-empty, the same fields go out as multipart form data with the file attached.
            /// Otherwise they go out form-encoded.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> SendMessageToPageChatAsync(string pageId, string id, string messageHashId, string text = "", string contact = "", string filePath = "", string imageUrl = "", string stickerId = "", string gifUrl = "", string lat = "", string lng = "", string replyId = "")
            {
                string url = WebsiteUrl + "/api/send-page-message";

                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(""));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey))) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(""));

                    // Each value is coalesced to an empty string. On the file path, StringContent
                    // rejects null, and elsewhere the server always receives the key.
                    var dataMultiPartDic = new KeyValuePair<string, string>[]
                    {
                        new KeyValuePair<string, string>("s", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("page_id", pageId ?? ""),
                        new KeyValuePair<string, string>("id", id ?? ""),
                        new KeyValuePair<string, string>("message_hash_id", messageHashId ?? ""),
                        new KeyValuePair<string, string>("text", text ?? ""),
                        new KeyValuePair<string, string>("contact", contact ?? ""),
                        new KeyValuePair<string, string>("image_url", imageUrl ?? ""),
                        new KeyValuePair<string, string>("sticker_id", stickerId ?? ""),
                        new KeyValuePair<string, string>("gif", gifUrl ?? ""),
                        new KeyValuePair<string, string>("lat", lat ?? ""),
                        new KeyValuePair<string, string>("lng", lng ?? ""),
                        new KeyValuePair<string, string>("reply_id", replyId ?? ""),
                    };

                    // When a file path is given, this branch always returns, so the form-encoded
                    // request below is only reached without a file.
                    if (!string.IsNullOrEmpty(filePath))
                    {
                        //Read file from storage and send to server
                        FileStream fileStream = File.OpenRead(filePath);
                        // The file name is the text after the last backslash. For
                        // "C:\\docs\\photo.jpg" it is "photo.jpg", while a path that uses only
                        // forward slashes keeps its whole text.
                        string fileName = filePath.Split('\\').Last();
                        // The text after the last dot picks the MIME type. "photo.jpg" gives
                        // "jpg", and a path with no dot passes its whole text to GetMimeType.
                        string contentType = MimeTypeMap.GetMimeType(filePath.Split('.').Last());
                        StreamContent fileContent = new StreamContent(fileStream);
                        fileContent.Headers.ContentType = new MediaTypeHeaderValue(contentType);
                        // The part is named "file" in its form-data disposition, which is how the
                        // server tells the attachment apart from the text fields.
                        fileContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                        {
                            Name = "file",
                            FileName = fileName
                        };

                        // A fresh GUID string serves as the multipart boundary for this request.
                        Guid g = Guid.NewGuid();
                        MultipartFormDataContent multiPartContent = new MultipartFormDataContent(g.ToString());

                        // Every text field is added in array order as its own string part, keyed
                        // by the field name.
                        foreach (var item in dataMultiPartDic)
                            multiPartContent.Add(new StringContent(item.Value), item.Key);

                        // The file part is added last, after all the text fields.
                        multiPartContent.Add(fileContent);

                        // The same multipart content object is reused on each retry attempt.
                        var fileResponse = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(url, multiPartContent), 4);
                        var fileRespond = await fileResponse.Content.ReadAsStringAsync();
                        var fileJson = JsonConvert.DeserializeObject<MessageObject>(fileRespond);

                        // A null or non-200 parse result falls through to the error path, as in
                        // the form-encoded branch.
                        if (fileJson?.Status == 200)
                        {
                            return (200, fileJson);
                        }

                        ErrorObject fileErrorJson = JsonConvert.DeserializeObject<ErrorObject>(fileRespond);
                        // Failures on the file branch are logged through SendMultipartAsync
                        // instead of SendFormUrlEncodedAsync, because the body is multipart.
                        await ApiTraceLogger.SendMultipartAsync(multiPartContent, fileRespond, "SendPageMessage");
                        return (400, fileErrorJson);
                    }

                    // Without a file, the identical fields are posted form-encoded to the same
                    // URL.
                    var content = new FormUrlEncodedContent(dataMultiPartDic);
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(url, content), 4);

                    //Get Respond result  
                    var respond = await response.Content.ReadAsStringAsync();
                    var json1 = JsonConvert.DeserializeObject<MessageObject>(respond);

                    // Success requires Status == 200. Everything else, including a null result,
                    // goes to the ErrorObject parse and is logged as "SendPageMessage".
                    if (json1?.Status == 200)
                    {
                        return (200, json1);
                    }

                    ErrorObject errorJson = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(content, respond, "SendPageMessage");
                    return (400, errorJson);
                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception, "SendPageMessage", "", 0);
                    return (404, exception.Message);
                }
            }

            /// <summary>
            /// Identifies the chat by pageId and id. It follows the same guard, post and parse
            /// pattern as GetPageChatListAsync, with the log tag "DeletePageChat".
            /// </summary>
            public static async Task<(int apiStatus, object respond)> DeletePageChatAsync(string pageId, string id)
            {
                string url = WebsiteUrl + "/api/delete-page-chat";
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(""));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey))) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(""));

                    var dataMultiPartDic = new KeyValuePair<string, string>[]
                    {
                        new KeyValuePair<string, string>("s", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("page_id", pageId),
                        new KeyValuePair<string, string>("id", id),
                    };

                    var content = new FormUrlEncodedContent(dataMultiPartDic);
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(url, content), 4);

                    //Get Respond result  
                    var respond = await response.Content.ReadAsStringAsync();
                    // The null-conditional check below routes an empty or unparsable-as-null reply
                    // to the error branch.
                    var json1 = JsonConvert.DeserializeObject<MessageObject>(respond);

                    if (json1?.Status == 200)
                    {
                        return (200, json1);
                    }

                    // If this parse throws, the catch returns 404 instead of 400.
                    ErrorObject errorJson = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(content, respond, "DeletePageChat");
                    return (400, errorJson);
                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception, "DeletePageChat", "", 0);
                    return (404, exception.Message);
                }
            }
        }
    }
}
