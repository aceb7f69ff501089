/*
 * Sends chat messages and read receipts to a remote HTTP API and turns each JSON reply into a
 * (status code, object) pair. Both methods stop at the same two checks, a login flag and a stored
 * access-token setting, before building a request. Form fields are posted through the shared
 * ApiResponseParser client, wrapped in ExecuteWithRetry with a count of 4. The reply is parsed
 * into a typed object when its Status is 200. Otherwise it is parsed as an ErrorObject, and the
 * request and reply go to ApiTraceLogger. Any exception becomes a 404 result carrying the
 * exception message.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Message;
using MimeTypes;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Message
        {
            /// <summary>
            /// Every argument is optional except the two ids; empty strings mean "not sent". The
            /// return code is 200 with a SendMessageObject, 400 with an ErrorObject, or 404 with an
            /// error string when anything throws.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> SendMessageAsync(string chatId, string recipientId, string text = "", string productId = "", string stickerId = "", string gifUrl = "", string contactphone = "", string contactname = "", string contactlastname = "", string animationurl = "", string lng = "", string lat = "", string listUrlFile = "")
            {
                try
                {
                    // Both failures throw into the catch below, so the caller sees them as a 404
                    // result and never as an exception.
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(MainSettings.ErrorNotIsString);

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new Exception(MainSettings.ErrorNotIsString);

                    var guid = Guid.NewGuid();
                    // A fresh GUID is used as the multipart boundary. The chatId argument is sent
                    // as the access_token field, and the token looked up under AccessTokenKey is
                    // sent as server_key.
                    var multiPartContent = new MultipartFormDataContent(guid.ToString())
                    {
                        {new StringContent(InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)), "server_key"},
                        {new StringContent(chatId), "access_token"},
                        {new StringContent(recipientId), "recipient_id"}
                    };

                    // Each optional field is added only when non-empty, so the server never
                    // receives blank keys.
                    if (!string.IsNullOrEmpty(text))
                        multiPartContent.Add(new StringContent(text), "text");

                    if (!string.IsNullOrEmpty(productId))
                        multiPartContent.Add(new StringContent(productId), "product_id");

                    if (!string.IsNullOrEmpty(stickerId))
                        multiPartContent.Add(new StringContent(stickerId), "sticker_id");

                    if (!string.IsNullOrEmpty(gifUrl))
                        multiPartContent.Add(new StringContent(gifUrl), "gif");

                    if (!string.IsNullOrEmpty(contactphone))
                        multiPartContent.Add(new StringContent(contactphone), "contact-phone");

                    if (!string.IsNullOrEmpty(contactname))
                        multiPartContent.Add(new StringContent(contactname), "contact-name");

                    if (!string.IsNullOrEmpty(contactlastname))
                        multiPartContent.Add(new StringContent(contactlastname), "contact-last-name");

                    if (!string.IsNullOrEmpty(animationurl))
                        multiPartContent.Add(new StringContent(animationurl), "webm-url");

                    // Coordinates are sent as a pair. If only one of lng or lat is given, neither
                    // is added.
                    if (!string.IsNullOrEmpty(lng) && !string.IsNullOrEmpty(lat))
                    {
                        multiPartContent.Add(new StringContent(lng), "lng");
                        multiPartContent.Add(new StringContent(lat), "lat");
                    }

                    // With a file path, a second multipart body is built with only server_key,
                    // access_token and recipient_id plus the file. The text, sticker, contact and
                    // location fields gathered above are not part of this request.
                    if (!string.IsNullOrEmpty(listUrlFile))
                    {
                        List<KeyValuePair<string, string>> multiPartContentList = new List<KeyValuePair<string, string>>
                        {
                            new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                            new KeyValuePair<string, string>("access_token", chatId),
                            new KeyValuePair<string, string>("recipient_id", recipientId)
                        };

                        guid = Guid.NewGuid();
                        var multiPartContentFile = new MultipartFormDataContent(guid.ToString());

                        foreach (var (key, value) in multiPartContentList)
                        {
                            multiPartContentFile.Add(new StringContent(value), key);
                        }

                        // The name is cut at the last backslash and the extension after the last
                        // dot. For example, "C:\\docs\\photo.jpg" gives "photo.jpg" and "jpg". A
                        // path with forward slashes only keeps its whole length as the file name.
                        string fileName = listUrlFile.Split('\\').Last();
                        string mimeType = MimeTypeMap.GetMimeType(listUrlFile.Split('.').Last());

                        // When the path does not exist, no file part is added and the request
                        // still goes out with just the three text fields.
                        if (File.Exists(listUrlFile))
                        {
                            var bytes = File.ReadAllBytes(listUrlFile);
                            var streamContent = new StreamContent(File.OpenRead(listUrlFile));
                            streamContent.Headers.ContentType = new MediaTypeHeaderValue(mimeType);
                            streamContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                            {
                                Name = "file",
                                FileName = fileName
                            };

                            // The part is named "file" in its Content-Disposition, which is how
                            // the server finds the upload.
                            multiPartContentFile.Add(streamContent);
                        }

                        var request = new HttpRequestMessage()
                        {
                            RequestUri = new Uri(InitializeWoWonder.ApiEndpoints.SendMessageMultiMediaFilesV2 + Current.AccessToken),
                            Method = HttpMethod.Post,
                            Content = multiPartContentFile
                        };
                        // An explicit HttpRequestMessage is used here so a User-Agent header can
                        // be attached. The branch below posts without one.
                        request.Headers.Add("User-Agent", new[] { InitializeWoWonder.Methods.AppInterface.GetUserAgent() });

                        var response = await ApiResponseParser.ExecuteWithRetry(ApiResponseParser.Client.SendAsync(request), 4);
                        var respond = await response.Content.ReadAsStringAsync();
                        var RetrieveApiObject = JsonConvert.DeserializeObject<SendMessageObject>(respond);

                        // A null result from deserialization, or any Status other than 200, falls
                        // to the error branch.
                        switch (RetrieveApiObject?.Status)
                        {
                            case 200:
                                return (200, RetrieveApiObject);
                            default:
                                {
                                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(respond);
                                    // The whole multipart body and raw reply are handed to the
                                    // trace logger before the 400 result is returned.
                                    await ApiTraceLogger.SendMultipartAsync(multiPartContentFile, respond);
                                    return (400, errorObject);
                                }
                        }
                    }

                    {
                        // This path is reached only when no file path was given, and posts the
                        // field set built at the top.
                        var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.SendMessageMultiMediaFilesV2 + Current.AccessToken, multiPartContent), 4);
                        var respond = await response.Content.ReadAsStringAsync();
                        var RetrieveApiObject = JsonConvert.DeserializeObject<SendMessageObject>(respond);
                        switch (RetrieveApiObject?.Status)
                        {
                            case 200:
                                return (200, RetrieveApiObject);
                            default:
                                {
                                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(respond);
                                    await ApiTraceLogger.SendMultipartAsync(multiPartContent, respond);
                                    return (400, errorObject);
                                }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Login failures, missing settings, network errors and JSON parse errors all
                    // end up here.
                    ApiTraceLogger.LogException(e);
                    return (404, "Error , " + e.Message);
                }
            }

            /// <summary>
            /// Marks a message as seen. It uses the same checks and result codes as
            /// SendMessageAsync, but posts URL-encoded fields instead of multipart. The senderId
            /// argument is sent as access_token and messageId as id.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> SendSeenMessageAsync(string senderId, string messageId)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(MainSettings.ErrorNotIsString);

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new Exception(MainSettings.ErrorNotIsString);

                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("access_token", senderId),
                        new KeyValuePair<string, string>("id", messageId)
                    });

                    // The endpoint URL is the seen-message path with Current.AccessToken appended,
                    // as with the send endpoint.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.SendMessageSeenV2 + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    var sendSeenMessage = JsonConvert.DeserializeObject<MessageObject>(respond);
                    // The reply is read as a MessageObject. Anything but Status 200, including an
                    // unparseable body, is logged with the form fields and returned as 400.
                    switch (sendSeenMessage?.Status)
                    {
                        case 200:
                            return (200, sendSeenMessage);
                        default:
                            {
                                var errorObject = JsonConvert.DeserializeObject<ErrorObject>(respond);
                                await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond);
                                return (400, errorObject);
                            }
                    }
                }
                catch (Exception e)
                {
                    // As above, every failure is turned into a 404 result rather than rethrown.
                    ApiTraceLogger.LogException(e);
                    return (404, "Error , " + e.Message);
                }
            }
        }
    }
}
