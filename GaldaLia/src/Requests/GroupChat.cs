/*
 * Sends a chat message to a group through the shared API endpoint, optionally with an attached
 * file. The license state and the stored access token are checked first, and the text fields are
 * built into a multipart form. When a file path is given, a second form is built with the same
 * fields plus a "file" part and sent as a POST request. Either way the reply is parsed as a
 * GroupSendMessageObject on status 200 or as an ErrorObject otherwise, with failures reported to
 * ApiTraceLogger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using MimeTypes;
using GaldaLia.Classes.GroupChat;

namespace GaldaLia.Requests;

public static partial class RequestsAsync
{
    public static partial class GroupChat
    {
        /// <summary>
        /// Returns a status and response pair: 200 with a GroupSendMessageObject, 400 with a parsed
        /// ErrorObject (which may be null), or 404 with a string starting "error_logie" when an
        /// exception was caught. Optional arguments that are null or empty are left out of the
        /// request.
        /// </summary>
        public static async Task<(int apiStatus, object respond)> SenGroupdMessageAsync(string groupId, string text, string contentType, string stickerId, string replyId, string contact, string imageUrl, string lng, string lat, string gifUrl, string filePath = "")
        {
            // These two checks sit outside the try block, so their exceptions reach the caller
            // instead of becoming a 404 result.
            if (!ApiTraceLogger.LicenseState.IsValid)
                throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("error_connection_check"));

            if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("error_get_AccessToken")); // No AccessToken 

            try
            {
                var guid = Guid.NewGuid();
                // The first four parts, in this order, are the same fields the file branch
                // rebuilds, and the Skip below relies on that count.
                var multi = new MultipartFormDataContent(guid.ToString())
                {
                    {new StringContent(InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)), "app_platform"},
                    {new StringContent("sendMessage"), "type"},
                    {new StringContent(groupId), "group_id" },
                    {new StringContent(text), "text" }
                };

                if (!string.IsNullOrEmpty(contentType))
                    multi.Add(new StringContent(contentType), "media_type");

                if (!string.IsNullOrEmpty(stickerId))
                    multi.Add(new StringContent(stickerId), "sticker_id");

                if (!string.IsNullOrEmpty(replyId))
                    multi.Add(new StringContent(replyId), "reply_id");

                if (!string.IsNullOrEmpty(contact))
                    multi.Add(new StringContent(contact), "contact");

                if (!string.IsNullOrEmpty(imageUrl))
                    multi.Add(new StringContent(imageUrl), "image_url");

                // Coordinates are sent only as a pair; if either lng or lat is empty, neither
                // field is added.
                if (!string.IsNullOrEmpty(lng) && !string.IsNullOrEmpty(lat))
                {
                    multi.Add(new StringContent(lng), "lng");
                    multi.Add(new StringContent(lat), "lat");
                }

                if (!string.IsNullOrEmpty(gifUrl))
                    multi.Add(new StringContent(gifUrl), "gif");

                // With a file, a separate form is sent instead of the one built above; without
                // one, the else branch posts the form above as it is.
                if (!string.IsNullOrEmpty(filePath))
                {
                    var dictionary = new[]
                    {
                        new KeyValuePair<string, string>("app_platform", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "sendMessage"),
                        new KeyValuePair<string, string>("group_id", groupId),
                        new KeyValuePair<string, string>("text", text),
                    };
                    var guidV2 = Guid.NewGuid();
                    var multiV2 = new MultipartFormDataContent(guidV2.ToString());

                    foreach (var contentItem in dictionary)
                    {
                        multiV2.Add(new StringContent(contentItem.Value), contentItem.Key);
                    }

                    // Skipping dictionary.Length (4) parts passes over the base fields already
                    // added to multiV2, so only the optional fields such as media_type or reply_id
                    // are copied across.
                    foreach (var contentItem in multi.Skip(dictionary.Length))
                        multiV2.Add(contentItem);

                    // The name is split only on backslashes and the extension is taken after the
                    // last dot, so "C:\\pics\\cat.png" gives the name "cat.png" and the extension
                    // "png".
                    var fileName = filePath.Split('\\').Last();
                    var mimeType = MimeTypeMap.GetMimeType(filePath.Split('.').Last());

                    // If no file exists at the path, the request is still sent, just without a
                    // "file" part.
                    if (System.IO.File.Exists(filePath))
                    {
                        var bytes = System.IO.File.ReadAllBytes(filePath);
                        var data = new StreamContent(System.IO.File.OpenRead(filePath));

                        data.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(mimeType);
                        data.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("form-data")
                        {
                            Name = "file",
                            FileName = fileName
                        };

                        multiV2.Add(data);
                    }

                    var request = new HttpRequestMessage()
                    {
                        RequestUri = new Uri(InitializeWoWonder.ApiEndpoints.ApiPageSend + Current.AccessToken),
                        Method = HttpMethod.Post,
                        Content = multiV2
                    };
                    request.Headers.Add("User-Agent", new[] { "AmazonBasics" });

                    // This branch passes an already started SendAsync task to ExecuteWithRetry,
                    // whereas the else branch passes a lambda that creates the call.
                    var response = await ApiResponseParser.ExecuteWithRetry(ApiResponseParser.Client.SendAsync(request), 4);
                    var contentResult = await response.Content.ReadAsStringAsync();

                    var respondGif = JsonConvert.DeserializeObject<GroupSendMessageObject>(contentResult);
                    // A body that does not parse, or that parses to null, fails this test and
                    // takes the error path.
                    if (respondGif?.Status == 200)
                    {
                        return (apiStatus: 200, respond: respondGif);
                    }
                    else
                    {
                        var error = JsonConvert.DeserializeObject<GaldaLia.Classes.Global.ErrorObject>(contentResult);
                        // The sent form and the raw reply go to the trace logger before 400 is
                        // returned.
                        await ApiTraceLogger.SendMultipartAsync(multiV2, contentResult, "SendGroupMessageAsync");

                        return (apiStatus: 400, respond: error);
                    }
                }
                else
                {
                    // A null response here would throw on the next line, and the catch block would
                    // turn that into a 404 result.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.ApiPageSend + Current.AccessToken, multi), 4);
                    var contentResult = await response.Content.ReadAsStringAsync();
                    var respondGif = JsonConvert.DeserializeObject<GroupSendMessageObject>(contentResult);
                    if (respondGif?.Status == 200)
                    {
                        return (apiStatus: 200, respond: respondGif);
                    }
                    else
                    {
                        var error = JsonConvert.DeserializeObject<GaldaLia.Classes.Global.ErrorObject>(contentResult);
                        await ApiTraceLogger.SendMultipartAsync(multi, contentResult, "SendGroupMessageAsync");
                        return (apiStatus: 400, respond: error);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception after the checks, including network and JSON errors, is logged and
                // turned into a 404 result whose payload is the text "error_logie" followed by the
                // exception message.
                ApiTraceLogger.LogException(e, "SendGroupMessageAsync", "RequestsAsync.GroupChat", 461);
                return (apiStatus: 404, respond: "error_logie" + e.Message);
            }
        }
    }
}
