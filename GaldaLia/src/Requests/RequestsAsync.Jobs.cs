/*
 * Creates a job through the RequestJobs endpoint in two ways: a url-encoded post of
 * caller-supplied fields, and a multipart post that also uploads one file read from disk. Both put
 * the access token and a type_two operation name ahead of the caller's fields, require a logged-in
 * license state and a stored token setting, and raise errors with text from the Android app
 * resources. The result tuple uses 200 for a parsed success object, 400 for an ErrorObject after
 * the request is traced, and 404 for any exception, whose message follows "Error: ".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Web;
using Android.App;
using InAppBilling.InAppCore;
using MimeTypes;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Jobs;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Jobs
        {
            public static async Task<(int Code, Object Respond)> CreateJobCpu(Dictionary<string, string> formFields)
            {
                try
                {
                    // A guard failure throws the resource string Lbl_CantSendRequests, which the
                    // catch returns inside the 404 result.
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(Application.Context.GetText(Resource.String.Lbl_CantSendRequests));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(Application.Context.GetText(Resource.String.Lbl_CantSendRequests));

                    // The fixed pairs come first and the caller's fields are appended; a List
                    // keeps duplicates, so a caller key equal to access_token or type_two is sent
                    // a second time and does not replace the first.
                    var dataPost = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type_two", "create_job"),
                    };
                    // Select over a null formFields throws ArgumentNullException, which ends in
                    // the 404 result.
                    dataPost.AddRange(formFields.Select(item => new KeyValuePair<string, string>(item.Key, item.Value)));
                    var contentPost = new FormUrlEncodedContent(dataPost);

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.RequestJobs + Current.AccessToken, contentPost), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    // Success here is parsed as MessageJobObject, while CreateJobAddPhoto parses
                    // CreateJobObject.
                    var dataResult = JsonConvert.DeserializeObject<MessageJobObject>(respond);

                    if (dataResult?.Status == 200)
                    {
                        // Login state is read again after the await, so a state that changed
                        // mid-request returns 404 instead of the result.
                        if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                            throw new Exception(Application.Context.GetText(Resource.String.Lbl_CantSendRequests));

                        return (200, dataResult);
                    }

                    var errorMessage = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(contentPost, respond, "create_job");
                    return (400, errorMessage);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "create_job", "CreateJobCpu", 326);
                    return (404, "Error: " + e.Message);
                }
            }

            public static async Task<(int Code, Object Respond)> CreateJobAddPhoto(string filePath, Dictionary<string, string> formFields)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(Application.Context.GetText(Resource.String.Lbl_CantSendRequests));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(Application.Context.GetText(Resource.String.Lbl_CantSendRequests));

                    // A null or empty path fails early with "Null File"; a path that does not
                    // exist throws from File.OpenRead instead, and both end in the 404 result.
                    if (string.IsNullOrEmpty(filePath))
                        throw new Exception("Null File");

                    var dataPost = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type_two", "add_photo_job"),
                    };


                    dataPost.AddRange(formFields.Select(item => new KeyValuePair<string, string>(item.Key, item.Value)));

                    var fileStream = File.OpenRead(filePath);
                    // The file name is the text after the last backslash and the MIME type is
                    // looked up from the text after the last dot, for example dir\photo.jpg gives
                    // photo.jpg and jpg.
                    var fileName = filePath.Split('\\').Last();
                    var mimeType = MimeTypeMap.GetMimeType(filePath.Split('.').Last());

                    var fileStreamContent = new StreamContent(fileStream);
                    fileStreamContent.Headers.ContentType = new MediaTypeHeaderValue(mimeType);
                    // The file part goes into the form-data disposition under the name file, next
                    // to the string parts.
                    fileStreamContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                    {
                        Name = "file",
                        FileName = fileName
                    };

                    // A new GUID gives each request its own multipart boundary.
                    var boundary = Guid.NewGuid();

                    var contentPost = new MultipartFormDataContent(boundary.ToString());
                    // Each text pair, the token and type_two included, becomes its own
                    // StringContent part named by its key, and all of them are added before the
                    // file part.
                    foreach (var item in dataPost)
                    {
                        contentPost.Add(new StringContent(item.Value), item.Key);
                    }

                    contentPost.Add(fileStreamContent);

                    var request = new HttpRequestMessage
                    {
                        RequestUri = new Uri(InitializeWoWonder.ApiEndpoints.RequestJobs + Current.AccessToken),
                        Method = HttpMethod.Post,
                        Content = contentPost
                    };
                    request.Headers.TryAddWithoutValidation("Cookie", new[] { "" });

                    // A status of 200 on a non-null parse is returned directly; any other reply is
                    // traced with the multipart variant of the logger, since this body is not
                    // url-encoded.
                    var response = await ApiResponseParser.ExecuteWithRetry(ApiResponseParser.Client.SendAsync(request), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    var dataResult = JsonConvert.DeserializeObject<CreateJobObject>(respond);

                    if (dataResult?.Status == 200)
                    {
                        return (200, dataResult);
                    }

                    var errorMessage = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendMultipartAsync(contentPost, respond, "add_photo_job");
                    return (400, errorMessage);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "add_photo_job", "CreateJobAddPhoto", 96);
                    return (404, "Error: " + e.Message);
                }
            }
        }
    }
}
