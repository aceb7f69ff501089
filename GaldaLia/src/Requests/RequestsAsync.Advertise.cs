/*
 * Sends the ads endpoint requests. CreateAdvertiseAsync posts a multipart form holding the server
 * key, the fields given and an optional file. GetAdvertisePost posts a url-encoded page request.
 * Both refuse to run unless the licence state is valid and an access token key is set, both send
 * through ApiResponseParser.ExecuteWithRetry, and both turn any exception into a 404 result
 * holding its message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using MimeTypes;
using Newtonsoft.Json;
using GaldaLia.Classes.Address;
using GaldaLia.Classes.Advertise;
using GaldaLia.Classes.Global;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static class Advertise
        {
            /// <summary>
            /// Returns 200 with the parsed answer when the body's Status is 200. Otherwise it sends
            /// the form and the raw body to the trace logger and returns 400 with the body read as
            /// ErrorObject.
            /// </summary>
            public static async Task<(int advertiseStatus, dynamic respond)> CreateAdvertiseAsync(Dictionary<string, string> dictionary, string filePath)// Create Advertise And Upload
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Lbl_ThisEndPointIsOff"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Lbl_Please_check_details"));

                    var guid = Guid.NewGuid();
                    // The boundary is a fresh GUID, so each form gets its own separator;
                    // server_key and type come first, then the dictionary's pairs in its
                    // enumeration order.
                    var formContent = new MultipartFormDataContent(guid.ToString())
                    {
                        { new StringContent(InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)), "server_key" },
                        { new StringContent("upload_and_create"), "type" }
                    };

                    // A null value in the dictionary makes StringContent throw, which ends as a
                    // 404 result.
                    foreach (var item in dictionary)
                    {
                        formContent.Add(new StringContent(item.Value), item.Key);
                    }

                    if (!string.IsNullOrEmpty(filePath))
                    {
                        // The MIME type comes from the text after the last dot, and the file name
                        // from the text after the last backslash or slash: for
                        // /sdcard/ads/banner.png these are png and banner.png.
                        var fileUpload = new StreamContent(File.OpenRead(filePath));
                        fileUpload.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(MimeTypeMap.GetMimeType(filePath.Split('.').LastOrDefault()));
                        fileUpload.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("file") { Name = "file", FileName = filePath.Split('\\').LastOrDefault()?.Split('/').LastOrDefault() };
                        formContent.Add(fileUpload);
                    }

                    // The URL is AdsApi with Current.AccessToken appended directly, with nothing
                    // between them.
                    var request = new HttpRequestMessage
                    {
                        RequestUri = new Uri(InitializeWoWonder.ApiEndpoints.AdsApi + Current.AccessToken),
                        Method = HttpMethod.Post,
                        Content = formContent
                    };
                    request.Headers.Add("Cookie", "ci_session=YOUR_SESSION_ID");

                    // SendAsync starts the request before ExecuteWithRetry sees it; a retry there
                    // awaits the same task, so it gets back the same answer or exception.
                    var response = await ApiResponseParser.ExecuteWithRetry(ApiResponseParser.Client.SendAsync(request), 4);
                    var data = await response.Content.ReadAsStringAsync();

                    var respond = JsonConvert.DeserializeObject<CreateAdvertiseObject>(data);
                    // Success is judged by the body's Status, not the HTTP status, and the licence
                    // state is checked again after the send.
                    if (respond != null && respond.Status == 200)
                    {
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Lbl_ThisEndPointIsOff"));

                        return (200, respond);
                    }
                    else
                    {
                        var errorRespond = JsonConvert.DeserializeObject<ErrorObject>(data);
                        // Only failures are traced, under the endpoint name, with the sent form
                        // and the raw body.
                        await ApiTraceLogger.SendMultipartAsync(formContent, data, "/upload_and_create");
                        return (400, errorRespond);
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "/upload_and_create");
                    return (404, "Get error: " + e.Message);
                }
            }

            /// <summary>
            /// Both limit and offset are sent even when they are empty.
            /// </summary>
            public static async Task<(int advertiseStatus, dynamic respond)> GetAdvertisePost(string limit = "10", string offset = "")
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Lbl_ThisEndPointIsOff"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Lbl_Please_check_details"));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "get_all"),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("offset", offset)
                    });

                    // Here a function is passed, so each retry calls PostAsync again with the same
                    // form content.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.AdsApi + Current.AccessToken, formContent), 4);
                    // ParseLoginResponse parses the answer on a thread-pool thread, so the code
                    // and value returned are that parser's.
                    return await Task.Run(() => ApiResponseParser.ParseLoginResponse(response));
                }
                catch (Exception e)
                {
                    // Failures are logged under "/create_ads", a different name from the one
                    // CreateAdvertiseAsync uses.
                    ApiTraceLogger.LogException(e, "/create_ads");
                    return (404, e.Message);
                }
            }
        }
    }
}
