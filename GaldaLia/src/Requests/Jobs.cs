/*
 * Wraps the job endpoints of the API: creating, editing, searching and applying for jobs, listing
 * a job's applications, and listing a page's jobs. Each method first checks the license state and
 * the stored access token, throwing to its caller if either fails. It then posts a form to the
 * shared ApiPageSend endpoint with the access token appended, using ExecuteWithRetry. Each method
 * returns a status and response pair: 200 with the typed result, 400 with an ErrorObject after
 * reporting the request to ApiTraceLogger, or 404 when there was no response or an exception
 * occurred.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using MimeTypes;
using Newtonsoft.Json;
using GaldaLia.Classes.Jobs;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Jobs
        {
            /// <summary>
            /// Every form field comes from dict; nothing such as "type" or "app_platform" is added
            /// here, so the caller must supply them. An empty or null filePath sends a plain
            /// multipart form, and any other value adds a "file" part.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> CreateJobAsync(Dictionary<string, string> dict, string filePath)
            {
                // Thrown outside the try block, so these exceptions are not turned into a 404
                // result.
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new System.Exception(InitializeWoWonder.ApiUtilities.BinaryD("error_connection_check"));

                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                    throw new System.Exception(InitializeWoWonder.ApiUtilities.BinaryD("error_get_AccessToken")); // No AccessToken 

                try
                {
                    if (string.IsNullOrEmpty(filePath))
                    {
                        // Each dictionary entry becomes one text part named after its key.
                        var dictionary = dict.Select(x => new KeyValuePair<string, string>(x.Key, x.Value));

                        var guid = System.Guid.NewGuid();
                        var multi = new MultipartFormDataContent(guid.ToString());

                        foreach (var contentItem in dictionary)
                        {
                            multi.Add(new StringContent(contentItem.Value), contentItem.Key);
                        }

                        // The lambda gives ExecuteWithRetry a way to create the POST call, with 4
                        // passed as its second argument.
                        var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.ApiPageSend + Current.AccessToken, multi), 4);
                        // When no response comes back, control falls through to the 404 result
                        // with a null payload at the end of the try block.
                        if (response != null)
                        {
                            var contentResult = await response.Content.ReadAsStringAsync();

                            // A reply that fails to parse, or parses without Status 200, is parsed
                            // again as an ErrorObject and reported along with the sent form.
                            var respond = JsonConvert.DeserializeObject<CreateJobObject>(contentResult);
                            if (respond?.Status == 200) return (apiStatus: 200, respond: respond);
                            else
                            {
                                var error = JsonConvert.DeserializeObject<GaldaLia.Classes.Global.ErrorObject>(contentResult);
                                await ApiTraceLogger.SendMultipartAsync(multi, contentResult, "CreateJobAsync");

                                return (apiStatus: 400, respond: error);
                            }
                        }
                    }
                    else
                    {
                        var dictionary = dict.Select(x => new KeyValuePair<string, string>(x.Key, x.Value));

                        var guidV2 = System.Guid.NewGuid();
                        var multiV2 = new MultipartFormDataContent(guidV2.ToString());

                        foreach (var contentItem in dictionary)
                        {
                            multiV2.Add(new StringContent(contentItem.Value), contentItem.Key);
                        }

                        // The file name is taken after the last backslash and the MIME type is
                        // looked up from the text after the last dot, so "D:\\docs\\cv.pdf" gives
                        // "cv.pdf" and "pdf".
                        var fileName = filePath.Split('\\').Last();
                        var mimeType = MimeTypeMap.GetMimeType(filePath.Split('.').Last());

                        // A path that does not exist leaves the form without a "file" part, and it
                        // is still sent.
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
                            RequestUri = new System.Uri(InitializeWoWonder.ApiEndpoints.ApiPageSend + Current.AccessToken),
                            Method = HttpMethod.Post,
                            Content = multiV2
                        };
                        request.Headers.Add("User-Agent", new[] { "AmazonBasics" });

                        // Unlike the no-file branch, this passes an already started SendAsync task
                        // rather than a lambda.
                        var response = await ApiResponseParser.ExecuteWithRetry(ApiResponseParser.Client.SendAsync(request), 4);
                        if (response != null)
                        {
                            var contentResult = await response.Content.ReadAsStringAsync();

                            var respond = JsonConvert.DeserializeObject<CreateJobObject>(contentResult);
                            if (respond?.Status == 200) return (apiStatus: 200, respond: respond);
                            else
                            {
                                var error = JsonConvert.DeserializeObject<GaldaLia.Classes.Global.ErrorObject>(contentResult);
                                await ApiTraceLogger.SendMultipartAsync(multiV2, contentResult, "CreateJobAsync");

                                return (apiStatus: 400, respond: error);
                            }
                        }
                    }

                    // Reached only when ExecuteWithRetry returned null in whichever branch ran.
                    return (apiStatus: 404, respond: null);
                }
                catch (System.Exception e)
                {
                    // Unlike the group chat method, no number is passed to LogException here; the
                    // payload is "error_logie" followed by the exception message.
                    ApiTraceLogger.LogException(e, "CreateJobAsync", "RequestsAsync.Jobs");
                    return (apiStatus: 404, respond: "error_logie" + e.Message);
                }
            }

            /// <summary>
            /// jobId and jobTitle are always sent, as "id" and "title"; each other argument is sent
            /// only when it is non-empty. Several names differ from their form keys: minimum goes
            /// as "min", maximum as "max", salaryDate as "type_b" and jobType as "type_p".
            /// </summary>
            public static async Task<(int apiStatus, object respond)> EditJobAsync(
                string jobId,
                string jobTitle,
                string description,
                string location,
                string minimum,
                string maximum,
                string salaryDate,
                string jobType,
                string category)
            {
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new System.Exception(InitializeWoWonder.ApiUtilities.BinaryD("error_connection_check"));

                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                    throw new System.Exception(InitializeWoWonder.ApiUtilities.BinaryD("error_get_AccessToken")); // No AccessToken 

                try
                {

                    var guid = System.Guid.NewGuid();
                    // The request type "edit_job_post" selects the operation on the shared
                    // endpoint, and app_platform carries the token read through GetToken.
                    var multi = new MultipartFormDataContent(guid.ToString())
                    {
                        {new StringContent(InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)), "app_platform"},
                        {new StringContent("edit_job_post"), "type"},
                        {new StringContent(jobId), "id" },
                        {new StringContent(jobTitle), "title" },
                    };

                    if (!string.IsNullOrEmpty(description))
                        multi.Add(new StringContent(description), "description");

                    if (!string.IsNullOrEmpty(location))
                        multi.Add(new StringContent(location), "location");

                    if (!string.IsNullOrEmpty(minimum))
                        multi.Add(new StringContent(minimum), "min");

                    if (!string.IsNullOrEmpty(maximum))
                        multi.Add(new StringContent(maximum), "max");

                    if (!string.IsNullOrEmpty(salaryDate))
                        multi.Add(new StringContent(salaryDate), "type_b");

                    if (!string.IsNullOrEmpty(jobType))
                        multi.Add(new StringContent(jobType), "type_p");

                    if (!string.IsNullOrEmpty(category))
                        multi.Add(new StringContent(category), "category");

                    // A null jobTitle or jobId would make StringContent throw above, and the catch
                    // block returns that as a 404.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client
                        .PostAsync(InitializeWoWonder.ApiEndpoints.ApiPageSend + Current.AccessToken, multi), 4);

                    if (response != null)
                    {
                        var contentResult = await response.Content.ReadAsStringAsync();

                        // A successful edit is parsed with the same CreateJobObject type that
                        // CreateJobAsync uses.
                        var respond = JsonConvert.DeserializeObject<CreateJobObject>(contentResult);
                        if (respond?.Status == 200) return (apiStatus: 200, respond: respond);
                        else
                        {
                            var error = JsonConvert.DeserializeObject<GaldaLia.Classes.Global.ErrorObject>(contentResult);

                            await ApiTraceLogger.SendMultipartAsync(multi, contentResult, "EditJobAsync");

                            return (apiStatus: 400, respond: error);
                        }
                    }

                    // Only a null response from ExecuteWithRetry reaches this line.
                    return (apiStatus: 404, respond: null);
                }
                catch (System.Exception e)
                {
                    ApiTraceLogger.LogException(e, "EditJobAsync", "RequestsAsync.Jobs");
                    return (apiStatus: 404, respond: "error_logie" + e.Message);
                }
            }

            /// <summary>
            /// Lists the applications to one job, using "job_applications" as the request type, and
            /// paginates with limit and offset when they are given.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> FetchJobApplyAsync(string jobId, string limit, string offset)
            {
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new System.Exception(InitializeWoWonder.ApiUtilities.BinaryD("error_connection_check"));

                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                    throw new System.Exception(InitializeWoWonder.ApiUtilities.BinaryD("error_get_AccessToken")); // No AccessToken 

                try
                {
                    var guid = System.Guid.NewGuid();
                    var multi = new MultipartFormDataContent(guid.ToString())
                    {
                        {new StringContent(InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)), "app_platform"},
                        {new StringContent("job_applications"), "type"},
                        {new StringContent(jobId), "job_id" },
                    };

                    // Empty paging values are left out, so the server's own defaults apply.
                    if (!string.IsNullOrEmpty(limit))
                        multi.Add(new StringContent(limit), "limit");

                    if (!string.IsNullOrEmpty(offset))
                        multi.Add(new StringContent(offset), "offset");

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.ApiPageSend + Current.AccessToken, multi), 4);
                    if (response != null)
                    {
                        var contentResult = await response.Content.ReadAsStringAsync();

                        // The reply type here is ApplyListObject, unlike the job objects returned
                        // by the other methods.
                        var respond = JsonConvert.DeserializeObject<ApplyListObject>(contentResult);
                        if (respond?.Status == 200) return (apiStatus: 200, respond: respond);
                        else
                        {
                            var error = JsonConvert.DeserializeObject<GaldaLia.Classes.Global.ErrorObject>(contentResult);

                            await ApiTraceLogger.SendMultipartAsync(multi, contentResult, "FetchJobApplyAsync");

                            return (apiStatus: 400, respond: error);
                        }
                    }

                    // Only a null response from ExecuteWithRetry reaches this line.
                    return (apiStatus: 404, respond: null);
                }
                catch (System.Exception e)
                {
                    ApiTraceLogger.LogException(e, "FetchJobApplyAsync", "RequestsAsync.Jobs");
                    return (apiStatus: 404, respond: "error_logie" + e.Message);
                }
            }

            /// <summary>
            /// Searches jobs by keyword, which is always sent; category, job type, length and
            /// paging are added only when non-empty. cId is sent under the key "category".
            /// </summary>
            public static async Task<(int apiStatus, object respond)> SearchJobAsync(string keyword, string cId, string jobType, string length, string limit, string offset)
            {
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new System.Exception(InitializeWoWonder.ApiUtilities.BinaryD("error_connection_check"));

                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                    throw new System.Exception(InitializeWoWonder.ApiUtilities.BinaryD("error_get_AccessToken")); // No AccessToken 

                try
                {
                    var guid = System.Guid.NewGuid();
                    var multi = new MultipartFormDataContent(guid.ToString())
                    {
                        {new StringContent(InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)), "app_platform"},
                        {new StringContent("search_jobs"), "type"},
                        {new StringContent(keyword), "keyword" },
                    };

                    if (!string.IsNullOrEmpty(cId))
                        multi.Add(new StringContent(cId), "category");

                    if (!string.IsNullOrEmpty(jobType))
                        multi.Add(new StringContent(jobType), "job_type");

                    if (!string.IsNullOrEmpty(length))
                        multi.Add(new StringContent(length), "length");

                    if (!string.IsNullOrEmpty(limit))
                        multi.Add(new StringContent(limit), "limit");

                    if (!string.IsNullOrEmpty(offset))
                        multi.Add(new StringContent(offset), "offset");

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.ApiPageSend + Current.AccessToken, multi), 4);
                    if (response != null)
                    {
                        var contentResult = await response.Content.ReadAsStringAsync();
                        // Search results use GetJobObject, the same type that JobByPageAsync
                        // parses.
                        var respond = JsonConvert.DeserializeObject<GetJobObject>(contentResult);
                        if (respond?.Status == 200) return (apiStatus: 200, respond: respond);
                        else
                        {
                            var error = JsonConvert.DeserializeObject<GaldaLia.Classes.Global.ErrorObject>(contentResult);

                            await ApiTraceLogger.SendMultipartAsync(multi, contentResult, "SearchJobAsync");

                            return (apiStatus: 400, respond: error);
                        }
                    }

                    return (apiStatus: 404, respond: null);
                }
                catch (System.Exception e)
                {
                    ApiTraceLogger.LogException(e, "SearchJobAsync", "RequestsAsync.Jobs");
                    return (apiStatus: 404, respond: "error_logie" + e.Message);
                }
            }

            /// <summary>
            /// Sends dict URL-encoded rather than as multipart, so every field, including the
            /// request type and app_platform, must already be in dict.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> ApplyJobAsync(Dictionary<string, string> dict)
            {
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new System.Exception(InitializeWoWonder.ApiUtilities.BinaryD("error_connection_check"));

                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                    throw new System.Exception(InitializeWoWonder.ApiUtilities.BinaryD("error_get_AccessToken")); // No AccessToken 

                try
                {
                    // The same form object is reported to the trace logger below if the reply is
                    // not a success.
                    var formContent = new FormUrlEncodedContent(dict);
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.ApiPageSend + Current.AccessToken, formContent), 4);
                    if (response != null)
                    {
                        string contentResult = await response.Content.ReadAsStringAsync();
                        // A successful reply is parsed as an ApplyJobObject; anything else is
                        // parsed as an ErrorObject.
                        var respond = JsonConvert.DeserializeObject<ApplyJobObject>(contentResult);
                        if (respond?.Status == 200) return (apiStatus: 200, respond: respond);
                        else
                        {
                            var error = JsonConvert.DeserializeObject<GaldaLia.Classes.Global.ErrorObject>(contentResult);

                            await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, contentResult, "ApplyJobAsync");

                            return (apiStatus: 400, respond: error);
                        }
                    }

                    // Only a null response from ExecuteWithRetry reaches this line.
                    return (apiStatus: 404, respond: null);
                }
                catch (System.Exception e)
                {
                    ApiTraceLogger.LogException(e, "ApplyJobAsync", "RequestsAsync.Jobs");
                    return (apiStatus: 404, respond: "error_logie" + e.Message);
                }
            }

            /// <summary>
            /// Lists the jobs posted by one page, using "get_page_jobs" with the page's id, and
            /// adds limit and offset only when they are non-empty.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> JobByPageAsync(string pageId, string limit, string offset)
            {
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new System.Exception(InitializeWoWonder.ApiUtilities.BinaryD("error_connection_check"));

                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                    throw new System.Exception(InitializeWoWonder.ApiUtilities.BinaryD("error_get_AccessToken")); // No AccessToken 

                try
                {
                    var guid = System.Guid.NewGuid();
                    var multi = new MultipartFormDataContent(guid.ToString())
                    {
                        {new StringContent(InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)), "app_platform"},
                        {new StringContent("get_page_jobs"), "type"},
                        {new StringContent(pageId), "page_id" },
                    };

                    if (!string.IsNullOrEmpty(limit))
                        multi.Add(new StringContent(limit), "limit");

                    if (!string.IsNullOrEmpty(offset))
                        multi.Add(new StringContent(offset), "offset");

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.ApiPageSend + Current.AccessToken, multi), 4);
                    if (response != null)
                    {
                        var contentResult = await response.Content.ReadAsStringAsync();

                        // A null parse or a non-200 Status sends the form and the raw reply to
                        // ApiTraceLogger and returns 400.
                        var respond = JsonConvert.DeserializeObject<GetJobObject>(contentResult);
                        if (respond?.Status == 200) return (apiStatus: 200, respond: respond);
                        else
                        {
                            var error = JsonConvert.DeserializeObject<GaldaLia.Classes.Global.ErrorObject>(contentResult);

                            await ApiTraceLogger.SendMultipartAsync(multi, contentResult, "JobByPageAsync");

                            return (apiStatus: 400, respond: error);
                        }
                    }

                    // Only a null response from ExecuteWithRetry reaches this line.
                    return (apiStatus: 404, respond: null);
                }
                catch (System.Exception e)
                {
                    // Any exception inside the try block is logged under this method's name and
                    // returned as a 404 whose payload is "error_logie" followed by the exception
                    // message.
                    ApiTraceLogger.LogException(e, "JobByPageAsync", "RequestsAsync.Jobs");
                    return (apiStatus: 404, respond: "error_logie" + e.Message);
                }
            }
        }
    }
}
