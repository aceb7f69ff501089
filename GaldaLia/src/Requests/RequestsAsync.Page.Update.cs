/*
 * Uploads a new page cover image and updates page settings, both through UpdatePageDataUrl. The
 * cover is sent as a multipart body with a cover file part. The settings are sent as a URL-encoded
 * form built from a dictionary the caller passes in. Both methods check the license state and a
 * stored access token, and send the token under the field s together with page_id. Both return 200
 * with a MessageObject, 400 with an ErrorObject after the request body is logged, or 404 with the
 * exception message.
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

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Page
        {
            public static async Task<(int apiStatus, object respond)> UpdatePageCoverAsync(string pageId, string filePath)
            {
                try
                {
                    // A failed gate throws, and the catch returns that exception's message with
                    // 404.
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(""));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(""));

                    // The token is sent under the key s here, not under user_id as in the avatar
                    // upload in the other file.
                    var dataMultiPartDic = new KeyValuePair<string, string>[]
                    {
                        new KeyValuePair<string, string>("s", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("page_id", pageId)
                    };

                    //Read file from storage and send to server
                    FileStream fileStream = File.OpenRead(filePath);
                    // Only the text after the last backslash becomes the file name. For example, a
                    // path such as /data/x/c.jpg has no backslash and is sent whole.
                    string fileName = filePath.Split('\\').Last();
                    // The extension is the text after the last dot: c.jpg gives jpg, which
                    // MimeTypeMap turns into the part's content type.
                    string contentType = MimeTypeMap.GetMimeType(filePath.Split('.').Last());
                    StreamContent fileContent = new StreamContent(fileStream);
                    fileContent.Headers.ContentType = new MediaTypeHeaderValue(contentType);
                    // The file part is named cover. That name is what sets this upload apart from
                    // the avatar upload, which posts to the same endpoint under the name avatar.
                    fileContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                    {
                        Name = "cover",
                        FileName = fileName
                    };

                    Guid g = Guid.NewGuid();
                    // A fresh GUID string separates the parts of this body.
                    MultipartFormDataContent multiPartContent = new MultipartFormDataContent(g.ToString());

                    foreach (var item in dataMultiPartDic)
                        multiPartContent.Add(new StringContent(item.Value), item.Key);

                    // The string fields go in before the file part, so the body carries s, then
                    // page_id, then the cover file.
                    multiPartContent.Add(fileContent);

                    var request = new HttpRequestMessage()
                    {
                        RequestUri = new Uri(InitializeWoWonder.ApiEndpoints.UpdatePageDataUrl + Current.AccessToken),
                        Method = HttpMethod.Post,
                        Content = multiPartContent
                    };
                    // A Cookie header whose ad_id has an empty value is attached to this request
                    // only.
                    request.Headers.Add("Cookie", new[] { "ad_id=" });

                    // SendAsync is started here, and ExecuteWithRetry receives its task, not a
                    // delegate, along with 4.
                    var response = await ApiResponseParser.ExecuteWithRetry(ApiResponseParser.Client.SendAsync(request), 4);
                    var json1 = await response.Content.ReadAsStringAsync();
                    var respond = JsonConvert.DeserializeObject<MessageObject>(json1);
                    if (respond?.Status == 200)
                    {
                        return (200, respond);
                    }

                    ErrorObject errorJson = JsonConvert.DeserializeObject<ErrorObject>(json1);
                    // A failure is logged as UpdatePageCover with the whole multipart body and the
                    // raw reply before 400 is returned.
                    await ApiTraceLogger.SendMultipartAsync(multiPartContent, json1, "UpdatePageCover");
                    return (400, errorJson);
                }
                catch (Exception exception)
                {
                    // The file-open, the post and both parses all fail into this catch, which logs
                    // with an empty location string and the number 279.
                    ApiTraceLogger.LogException(exception, "UpdatePageCover", "", 279);
                    return (404, exception.Message);
                }
            }

            public static async Task<(int apiStatus, object respond)> UpdatePageDataAsync(Dictionary<string, string> dictionary, string pageId)
            {
                // This overload takes the dictionary first. The other UpdatePageDataAsync in this
                // class takes pageId first, posts to another URL and returns different codes, so
                // the order of the arguments picks which one runs.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(""));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(""));

                    // The caller's pairs are copied into a list so that s and page_id can be
                    // appended after them. A key the caller already used, such as page_id, is then
                    // sent twice. A null dictionary throws here and returns 404.
                    var dataMultiPartDic = dictionary.Select(pair => new KeyValuePair<string, string>(pair.Key, pair.Value)).ToList();
                    dataMultiPartDic.Add(new KeyValuePair<string, string>("s", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)));
                    dataMultiPartDic.Add(new KeyValuePair<string, string>("page_id", pageId));

                    var content = new FormUrlEncodedContent(dataMultiPartDic);
                    // The post is handed to ExecuteWithRetry as a delegate with the argument 4.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.UpdatePageDataUrl + Current.AccessToken, content), 4);

                    //Get Respond result  
                    var respond = await response.Content.ReadAsStringAsync();
                    // The reply is read as a MessageObject. Only a non-null object with Status 200
                    // is returned as success.
                    var json1 = JsonConvert.DeserializeObject<MessageObject>(respond);

                    if (json1?.Status == 200)
                    {
                        return (200, json1);
                    }

                    ErrorObject errorJson = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    // The form and the raw reply are logged as UpdatePageData before 400 is
                    // returned.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(content, respond, "UpdatePageData");
                    return (400, errorJson);
                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception, "UpdatePageData", "", 138);
                    return (404, exception.Message);
                }
            }
        }
    }
}
