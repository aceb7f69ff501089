/*
 * Creates a custom page and uploads files to the server, each call returning (200, MessageObject),
 * (400, ErrorObject) or (404, message). Every method first requires LicenseState.IsValid and a
 * stored access-token setting, and sends that token under the field name server_key. AddCustomPage
 * posts form-encoded fields through ExecuteWithRetry. Upload and UploadAsync both open the file,
 * label it with a MIME type taken from the extension, and wrap it with the token in multipart
 * content with a GUID boundary. They differ in how it is sent: Upload builds an HttpRequestMessage
 * with an extra header and uses SendAsync, while UploadAsync uses PostAsync. Non-200 replies are
 * traced through ApiTraceLogger before returning.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using MimeTypes;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Global
        {
            public static async Task<(int apiStatus, dynamic respond)> AddCustomPage(string pageName, string pageTitle)
            {
                try
                {
                    // The guard messages are fixed strings passed through BinaryD; a throw here
                    // goes straight to the catch and returns 404.
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("f512fbed69b07b82f4d64bd9e48473d7"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("dc379d337d3e74ebdbf4b9b33fc25bb8"));

                    // The token goes under server_key, beside the two page fields passed through
                    // unchanged.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("page_name", pageName),
                        new KeyValuePair<string, string>("page_title", pageTitle)
                    });

                    // The lambda lets ExecuteWithRetry call PostAsync again if needed, each time
                    // with the same formContent.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.AddCustomPage + Current.AccessToken, formContent), 4);
                    var respondString = await response.Content.ReadAsStringAsync();
                    var respond = JsonConvert.DeserializeObject<MessageObject>(respondString);

                    // A null or non-200 parse falls through to the ErrorObject branch below.
                    if (respond?.Status == 200)
                    {
                        // The license is checked again after the awaits because it may change
                        // while the request is in flight.
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("f512fbed69b07b82f4d64bd9e48473d7"));

                        // The names written inside the returned tuple, such as Api_status, do not
                        // rename anything; callers see the declared names apiStatus and respond.
                        return (Api_status: 200, respond);
                    }

                    var respondError = JsonConvert.DeserializeObject<ErrorObject>(respondString);

                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respondString, MethodsName.ForumReportPost);

                    return (Api_status: 400, respond: respondError);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, MethodsName.ForumReportPost, ExceptionNames.GetRequest, 1259);
                    // The returned text is this literal prefix followed directly by the exception
                    // message, with no separator in between.
                    return (Api_status: 404, respond: " Succeeded without internet" + e.Message);
                }
            }

            public static async Task<(int apiStatus, dynamic respond)> Upload(string filePath)
            {
                try
                {
                    // This guard uses its own encoded message, different from the one in
                    // AddCustomPage.
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("fd657c45dbd1f88adf1fd8b128b9f000"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("76aa95e948909e9a6fb8ddbc58d2cf98"));

                    var requestParameters = new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                    };

                    // The file is opened before any request exists, so a missing or unreadable
                    // path throws here and the method returns 404 without contacting the server.
                    var fileStream = File.OpenRead(filePath);
                    // Splitting on both separators at once keeps only the last segment, so
                    // "/sd/photos/a.jpg" and "C:\\photos\\a.jpg" both give "a.jpg".
                    var filename = filePath.Split('\\', '/').Last();
                    // The extension is whatever follows the last dot, so "a.tar.gz" gives "gz".
                    var ext = filePath.Split('.').Last();

                    var fileType = MimeTypeMap.GetMimeType(ext);
                    var streamContent = new StreamContent(fileStream);
                    streamContent.Headers.ContentType = new MediaTypeHeaderValue(fileType);
                    streamContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                    {
                        Name = "file", FileName = filename
                    };
                    var guid = Guid.NewGuid();
                    // A fresh GUID string is used as the multipart boundary for each upload.
                    MultipartFormDataContent formContent = new MultipartFormDataContent(guid.ToString());
                    // requestParameters holds only the token, so this loop adds one string part
                    // before the file.
                    foreach (var item in requestParameters)
                        formContent.Add(new StringContent(item.Value), item.Key);

                    // The file part follows the token part and is sent under the field name
                    // "file".
                    formContent.Add(streamContent);
                    var request = new HttpRequestMessage()
                    {
                        RequestUri = new Uri(InitializeWoWonder.ApiEndpoints.Upload + Current.AccessToken),
                        Method = HttpMethod.Post,
                        Content = formContent
                    };
                    // The fixed environment header goes only on this request object, not on the
                    // shared client, so other calls do not carry it.
                    request.Headers.Add("X-AppGlu-Environment", new[] {"staging"});

                    // This call hands ExecuteWithRetry the task that SendAsync already started,
                    // not a delegate as the other methods do.
                    var response = await ApiResponseParser.ExecuteWithRetry(ApiResponseParser.Client.SendAsync(request), 4);
                    var respondString = await response.Content.ReadAsStringAsync();
                    var respond = JsonConvert.DeserializeObject<MessageObject>(respondString);

                    if (respond?.Status == 200)
                    {
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("fd657c45dbd1f88adf1fd8b128b9f000"));

                        return (Api_status: 200, respond);
                    }

                    var respondError = JsonConvert.DeserializeObject<ErrorObject>(respondString);
                    // The multipart body and the reply text are traced together under
                    // MethodsName.CreateFundingRequest.
                    await ApiTraceLogger.SendMultipartAsync(formContent, respondString, MethodsName.CreateFundingRequest);

                    return (Api_status: 400, respond: respondError);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, MethodsName.CreateFundingRequest, ExceptionNames.PostRequest, 430);
                    return (Api_status: 404, respond: "Error: " + e.Message);
                }
            }

            /// <summary>
            /// This method builds the same multipart body as Upload but posts it with PostAsync,
            /// without the extra header and without the second license check after success.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> UploadAsync(string filePath)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("2329e5cffc28693a58e891b8cfb265e0"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("16f8fe9958e22df64a17564b9843b0ec"));

                    var requestParameters = new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                    };

                    var fileStream = File.OpenRead(filePath);
                    var filename = filePath.Split('\\', '/').Last();
                    var ext = filePath.Split('.').Last();

                    var fileType = MimeTypeMap.GetMimeType(ext);
                    var streamContent = new StreamContent(fileStream);
                    streamContent.Headers.ContentType = new MediaTypeHeaderValue(fileType);
                    streamContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                    {
                        Name = "file", FileName = filename
                    };
                    var guid = Guid.NewGuid();
                    MultipartFormDataContent formContent = new MultipartFormDataContent(guid.ToString());
                    foreach (var item in requestParameters)
                        formContent.Add(new StringContent(item.Value), item.Key);

                    formContent.Add(streamContent);

                    // Here a delegate is passed, so ExecuteWithRetry can call PostAsync more than
                    // once with the same formContent.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.Upload + Current.AccessToken, formContent), 4);
                    var respondString = await response.Content.ReadAsStringAsync();
                    var respond = JsonConvert.DeserializeObject<MessageObject>(respondString);

                    if (respond?.Status == 200)
                    {
                        return (Api_status: 200, respond);
                    }

                    var respondError = JsonConvert.DeserializeObject<ErrorObject>(respondString);

                    // This uses the same trace and log names as Upload, so entries from the two
                    // methods share their labels.
                    await ApiTraceLogger.SendMultipartAsync(formContent, respondString, MethodsName.CreateFundingRequest);

                    return (Api_status: 400, respond: respondError);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, MethodsName.CreateFundingRequest, ExceptionNames.PostRequest, 430);
                    return (Api_status: 404, respond: "Error: " + e.Message);
                }
            }
        }
    }
}
