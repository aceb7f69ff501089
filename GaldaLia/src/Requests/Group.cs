/*
 * Posts group member and admin queries to the server and returns each answer as a status code with
 * a payload. Every method first checks ApiTraceLogger.LicenseState and the stored access token,
 * then builds a form-encoded body that carries the token and posts it through
 * ApiResponseParser.ExecuteWithRetry to an endpoint URL with Current.AccessToken appended. The
 * first two methods hand the HTTP response to a worker whose GetResponseTask turns it into the
 * result. The admin query parses the body itself. Any exception, including a failed guard, is
 * logged and returned as status 404 with the exception message appended to a prefix string.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Group;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Group
        {
            /// <summary>
            /// Sends the group id, category and offset plus a fixed form field, and returns
            /// whatever tuple the worker produces from the response.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> GroupMembersByCategory(string groupId, string category, string offset)
            {
                // The worker only parses: it is used after the post completes and not in the catch
                // block.
                var worker = new GroupCreateWorker();
                try
                {
                    // Behaves as if (!IsValid) throw; the exception goes straight to the catch
                    // below and becomes a 404 result, so no request is sent.
                    switch (ApiTraceLogger.LicenseState.IsValid)
                    {
                        case false:
                            throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 59690)));
                    }

                    // A null or empty stored token aborts the call the same way, before any form
                    // content is built.
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 61807)));

                    // Form values are passed through as given by the caller; nothing here
                    // validates groupId, category or offset.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 63241), InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 57344), ResourceStringDecoder.DecodeString("", 63159)),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 61635), groupId),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 57669), category),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 60518), offset),
                    });

                    // The lambda lets the retry helper start a new PostAsync for each attempt, all
                    // with the same formContent instance.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GroupMembersUrl + Current.AccessToken, formContent), 4);
                    // Response must be assigned before GetResponseTask runs, since that task reads
                    // the stored response.
                    worker.Response = response;

                    // GetResponseTask runs on the thread pool and its (status, object) pair is
                    // returned unchanged.
                    var (apiStatus, respond) = await Task.Run<(int, object)>(worker.GetResponseTask);
                    return (apiStatus, respond);
                }
                catch (Exception e2)
                {
                    ApiTraceLogger.LogException(e2, ResourceStringDecoder.DecodeString("", 60019), ResourceStringDecoder.DecodeString("", 58188), 814);
                    // Here 404 means a local exception, not necessarily an HTTP 404, and the
                    // payload is a string rather than a parsed object.
                    return (apiStatus: 404, respond: ResourceStringDecoder.DecodeString("", 60063) + e2.Message);
                }
            }

            /// <summary>
            /// Same flow as GroupMembersByCategory but with a limit in place of category and
            /// offset. It posts to the same GroupMembersUrl and uses a GroupUpdateWorker to read
            /// the response.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> GroupMembers(string groupId, string limit)
            {
                var worker = new GroupUpdateWorker();
                try
                {
                    switch (ApiTraceLogger.LicenseState.IsValid)
                    {
                        case false:
                            throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 62600)));
                    }

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 62145)));

                    // Four fields: token, a fixed value, group id and limit.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 58153), InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 59927), ResourceStringDecoder.DecodeString("", 63371)),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 61739), groupId),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 59401), limit),
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GroupMembersUrl + Current.AccessToken, formContent), 4);
                    worker.Response = response;

                    var (apiStatus, respond) = await Task.Run<(int, object)>(worker.GetResponseTask);
                    return (apiStatus, respond);
                }
                catch (Exception e2)
                {
                    ApiTraceLogger.LogException(e2, ResourceStringDecoder.DecodeString("", 59707), ResourceStringDecoder.DecodeString("", 63684), 777);
                    return (apiStatus: 404, respond: ResourceStringDecoder.DecodeString("", 60281) + e2.Message);
                }
            }

            /// <summary>
            /// Unlike the two methods above, this one reads and deserializes the response body
            /// itself, without a worker.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> GetGroupAdminsOnly(string groupId)
			{
                try
                {
                    switch (ApiTraceLogger.LicenseState.IsValid)
                    {
                        case false:
                            throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 60823)));
                    }

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 59764)));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 57439), InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 61367), groupId)
                    });

                    // Posts to GroupAdminsUrl with only the token and group id in the body.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GroupAdminsUrl + Current.AccessToken, formContent), 4);

                    // The body is read once as a string so it can be deserialized twice, first as
                    // members and then as an error.
                    string result = await response.Content.ReadAsStringAsync();

                    var data = JsonConvert.DeserializeObject<GetGroupMembersObject>(result);
                    // The null-conditional check sends a body that deserializes to null, such as
                    // an empty string, to the error path. Any Status other than 200 also goes
                    // there.
                    if (data?.Status == 200)
                    {
                        return (apiStatus: 200, respond: (object) data);
                    }

                    // If the body is not valid JSON for ErrorObject, the exception lands in the
                    // catch and yields 404 instead of 400.
                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(result);
                    // The request form and raw body are sent to the trace logger before the error
                    // is returned.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, result, ResourceStringDecoder.DecodeString("", 60780));
                    // The 400 comes from the body's content alone; the HTTP status code of the
                    // response is never read.
                    return (apiStatus: 400, respond: errorObject);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 60780), ResourceStringDecoder.DecodeString("", 61055), 528);
                    return (apiStatus: 404, respond: ResourceStringDecoder.DecodeString("", 58183) + e.Message);
                }
			}
        }
    }
}
