/*
 * Sends group deletion and group creation requests and turns each reply into a status code and a
 * payload. Every method first checks ApiTraceLogger.LicenseState and the stored access-token
 * setting. It then builds its request body, sends it through ApiResponseParser.Client to an
 * endpoint URL with Current.AccessToken appended, and reads the reply as text. A reply whose
 * Status is 200 comes back as (200, parsed object); any other reply is parsed again as
 * ErrorObject, sent to ApiTraceLogger with the request body, and returned as 400; any exception is
 * logged and returned as 404 with a string. The two creation methods build an identical multipart
 * request, with the image file attached as the img part.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;
using MimeTypes;
using GaldaLia.Classes.Global;
using static GaldaLia.InitializeWoWonder;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        #region Group

        public static partial class Group
        {
            /// <summary>
            /// Removes a group by posting group_id and user_id as form fields. Callers must switch
            /// on apiStatus: 200 carries a CodeObject, 400 an ErrorObject, and 404 a string that
            /// starts with Failed.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> Delete_Group_Async(string groupId, string userId)
            {
                try
                {
                    // Both guards throw inside the try, so a failed check never reaches the caller
                    // as an exception; it ends in the catch and comes back as 404 with the decoded
                    // message.
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ErrorNoInternet));

                    // The setting is only tested for being empty here; the value sent in the type
                    // field is fetched separately through GetToken.
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ErrorApiKey));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("type", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("group_id", groupId),
                        new KeyValuePair<string, string>("user_id", userId),
                    });

                    // The post is passed to ExecuteWithRetry as a lambda, together with the count
                    // 4, rather than as a task that has already started.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.DeleteGroupUrl + Current.AccessToken, formContent), 4);
                    string result = await response.Content.ReadAsStringAsync();

                    // If the body is not valid JSON, this throws and the method returns 404; if it
                    // parses but Status is missing or not 200, the error path below runs.
                    var respond = JsonConvert.DeserializeObject<CodeObject>(result);
                    if (respond?.Status == 200)
                    {
                        // The licence state is checked a second time after a successful reply; if
                        // it is no longer valid, the success is dropped and the caller gets 404.
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ErrorNoInternet));

                        //Here if everything ok #__status__:200 ,then parse the object as you want
                        return (200, respond);
                    }

                    // The same raw text is parsed again as ErrorObject, so the 400 payload holds
                    // whatever error fields the server sent; the form body and the reply then go
                    // to the trace logger under this method's name.
                    var respondError = JsonConvert.DeserializeObject<ErrorObject>(result);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, result, nameof(Delete_Group_Async));
                    return (400, respondError);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, nameof(Delete_Group_Async), nameof(Group), 892);
                    return (404, "Failed " + e.Message);
                }
            }

            /// <summary>
            /// Creates a group named groupName with an image read from imagePath, sent as multipart
            /// form data. imagePath must name a readable file, because File.OpenRead throws for a
            /// missing or unreadable path and the method then returns 404 without sending anything.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> CreateGroup_Async(string groupName, string imagePath)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ErrorNoInternet));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ErrorApiKey));

                    var formContent = new[]
                    {
                        new KeyValuePair<string, string>("type", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("group_name", groupName),
                    };

                    // Only the key of this pair is used, as the form-data name of the file part.
                    var imageValue = new KeyValuePair<string, string>("img", imagePath);
                    var fileBin = File.OpenRead(imagePath);
                    // The upload file name is the text after the last backslash, or the whole path
                    // when there is none; for C:\pics\cover.png it is cover.png.
                    var fileName = imagePath.Split('\\').Last();
                    // The MIME type is looked up from the text after the last dot, so cover.png
                    // gives png; a path with no dot passes the whole path to the lookup.
                    var type2 = MimeTypeMap.GetMimeType(imagePath.Split('.').Last());

                    var media = new StreamContent(fileBin);
                    media.Headers.ContentType = new MediaTypeHeaderValue(type2);
                    media.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data") { Name = imageValue.Key, FileName = fileName };

                    // A new GUID string becomes the multipart boundary, which is unlikely to
                    // appear inside the field text or the file bytes.
                    var guid = Guid.NewGuid();
                    var multiPartContent = new MultipartFormDataContent(guid.ToString());
                    // Text fields are added first as named string parts, then the file part, so
                    // the server receives type and group_name before img.
                    foreach (var (key, value) in formContent)
                    {
                        multiPartContent.Add(new StringContent(value), key);
                    }
                    multiPartContent.Add(media);

                    var request = new HttpRequestMessage
                    {
                        RequestUri = new Uri(InitializeWoWonder.ApiEndpoints.CreateGroup + Current.AccessToken),
                        Method = HttpMethod.Post,
                        Content = multiPartContent
                    };
                    // The current Lang value is sent as Accept-Language; the form-encoded methods
                    // in these files do not set this header.
                    request.Headers.Add("Accept-Language", new[] { Lang });

                    var response = await ApiResponseParser.ExecuteWithRetry(ApiResponseParser.Client.SendAsync(request), 4);
                    var result = await response.Content.ReadAsStringAsync();

                    // Success is read as a MessageObject here, unlike the CodeObject used for
                    // deletion, and there is no second licence check before returning.
                    var respond = JsonConvert.DeserializeObject<MessageObject>(result);
                    if (respond?.Status == 200)
                    {
                        //Here if everything ok #__status__:200 ,then parse the object as you want
                        return (200, respond);
                    }

                    var respondError = JsonConvert.DeserializeObject<ErrorObject>(result);
                    // The multipart body, rather than a form-encoded one, goes to the trace logger
                    // together with the raw reply.
                    await ApiTraceLogger.SendMultipartAsync(multiPartContent, result, nameof(CreateGroup_Async));
                    return (400, respondError);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, nameof(CreateGroup_Async), nameof(Group), 223);
                    return (404, "Failed " + e.Message);
                }
            }

            /// <summary>
            /// Builds and sends exactly the same request as CreateGroup_Async, including the file
            /// handling and the parsing of the reply; only the name used for tracing and logging
            /// differs.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> CreateGroupWithImage_Async(string groupName, string imagePath)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ErrorNoInternet));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ErrorApiKey));

                    var formContent = new[]
                    {
                        new KeyValuePair<string, string>("type", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("group_name", groupName),
                    };

                    var imageValue = new KeyValuePair<string, string>("img", imagePath);
                    var fileBin = File.OpenRead(imagePath);
                    var fileName = imagePath.Split('\\').Last();
                    var type2 = MimeTypeMap.GetMimeType(imagePath.Split('.').Last());

                    var media = new StreamContent(fileBin);
                    media.Headers.ContentType = new MediaTypeHeaderValue(type2);
                    media.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data") { Name = imageValue.Key, FileName = fileName };

                    var guid = Guid.NewGuid();
                    var multiPartContent = new MultipartFormDataContent(guid.ToString());
                    foreach (var (key, value) in formContent)
                    {
                        multiPartContent.Add(new StringContent(value), key);
                    }
                    multiPartContent.Add(media);

                    var request = new HttpRequestMessage
                    {
                        RequestUri = new Uri(InitializeWoWonder.ApiEndpoints.CreateGroup + Current.AccessToken),
                        Method = HttpMethod.Post,
                        Content = multiPartContent
                    };
                    request.Headers.Add("Accept-Language", new[] { Lang });

                    var response = await ApiResponseParser.ExecuteWithRetry(ApiResponseParser.Client.SendAsync(request), 4);
                    var result = await response.Content.ReadAsStringAsync();

                    var respond = JsonConvert.DeserializeObject<MessageObject>(result);
                    if (respond?.Status == 200)
                    {
                        //Here if everything ok #__status__:200 ,then parse the object as you want
                        return (200, respond);
                    }

                    var respondError = JsonConvert.DeserializeObject<ErrorObject>(result);
                    await ApiTraceLogger.SendMultipartAsync(multiPartContent, result, nameof(CreateGroupWithImage_Async));
                    return (400, respondError);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, nameof(CreateGroupWithImage_Async), nameof(Group), 294);
                    return (404, "Failed " + e.Message);
                }
            }
        }

        #endregion
    }
}
