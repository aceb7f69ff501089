/*
 * Two calls against the jobs endpoint: one updates a job's title, location, salary minimum and
 * maximum, salary date, type, category and address, and the other fetches job applications a page
 * at a time. Each requires a logged-in license state and a stored access token setting, posts
 * url-encoded form fields through ExecuteWithRetry, and returns a tuple whose code tells the
 * caller how to read the second item: 200 holds the typed reply, 400 an ErrorObject, and 404 a
 * string of "Error Code: " followed by the exception message.
 */
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Jobs;
using InitializeBriteRio = GaldaLia.InitializeWoWonder;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Jobs
        {
            public static async Task<(int apiStatus, dynamic respond)> EditJob(string jobId, string jobTitle, string location, string minimum, string maximum, string salaryDate, string jobType, string category, string address)
            {
                // functionString tags both the trace sent for a failed reply and the exception
                // log, so both records for one call carry the same label.
                const string functionString = $"/api/send-job-application";
                try
                {
                    // Both guards throw messages obtained through BinaryD; the catch turns them
                    // into the 404 result, so no request goes out.
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD("Lbl_You_cant_post_Jobs_on_this_App"));

                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD("Lbl_you_must_type_Access_Token_API"));

                    // lang is fixed to en, and every other value is sent exactly as given: minimum
                    // and maximum are neither parsed nor compared here.
                    var values = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("lang", "en"),
                        new KeyValuePair<string, string>("job_id", jobId),
                        new KeyValuePair<string, string>("job_title", jobTitle),
                        new KeyValuePair<string, string>("location", location),
                        new KeyValuePair<string, string>("minimum", minimum),
                        new KeyValuePair<string, string>("maximum", maximum),
                        new KeyValuePair<string, string>("salary_date", salaryDate),
                        new KeyValuePair<string, string>("job_type", jobType),
                        new KeyValuePair<string, string>("category", category),
                        new KeyValuePair<string, string>("address", address)
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.JobsUrl + Current.AccessToken, values), 4);
                    var responseString = await response.Content.ReadAsStringAsync();

                    var dataObject = JsonConvert.DeserializeObject<MessageJobObject>(responseString);
                    // A Status other than 200, or a body that deserializes to null, is treated as
                    // an error and the same body is read again as ErrorObject.
                    if (dataObject?.Status == 200)
                    {
                        // Login state is checked again after the await, so a state that changed
                        // during the request yields the 404 result instead of the data.
                        if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                            throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD("Lbl_You_cant_post_Jobs_on_this_App"));

                        return (200, dataObject);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(responseString);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(values, responseString, functionString);

                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, functionString, "EditJob", 158);
                    return (404, "Error Code: " + e.Message);
                }
            }

            /// <summary>
            /// The defaults send offset "0", limit "10" and id "0"; the strings go out unchanged,
            /// with no numeric parsing.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> FetchApplyingJob(string offset = "0", string limit = "10", string id = "0")
            {
                const string functionString = $"/api/fetch-applying-job";
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD("Lbl_You_cant_post_Jobs_on_this_App"));

                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD("Lbl_you_must_type_Access_Token_API"));

                    // fetch is fixed to get_jobs, while offset, limit and id come from the
                    // arguments.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("fetch", "get_jobs"),
                        new KeyValuePair<string, string>("offset", offset),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("id", id)
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.JobsUrl + Current.AccessToken, formContent), 4);
                    var responseString = await response.Content.ReadAsStringAsync();

                    var dataObject = JsonConvert.DeserializeObject<FetchJobApplyObject>(responseString);
                    // Same success rule as EditJob: only Status 200 on a non-null parse counts,
                    // after which login state is checked once more.
                    if (dataObject?.Status == 200)
                    {
                        if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                            throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD("Lbl_You_cant_post_Jobs_on_this_App"));

                        return (200, dataObject);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(responseString);
                    // Only a non-200 reply is reported to the trace logger; thrown exceptions go
                    // to LogException in the catch instead.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, responseString, functionString);
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, functionString, "FetchApplyingJob", 208);
                    return (404, "Error Code: " + e.Message);
                }
            }
        }
    }
}
