/*
 * Requests the job listings of one page from the version 2 API as a form POST carrying the server
 * key, a fixed request type, the page id and the paging values. The reply comes back as a tuple:
 * 200 with the parsed JobByPageObject, 400 with an ErrorObject after the form and body go to the
 * trace logger, or 404 with the API error text joined to the exception message when anything
 * throws.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Jobs;
using InitializeBriteRio = GaldaLia.InitializeWoWonder;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Jobs  
        {
            //POST /api/get-job-by-page
            public static async Task<(int apiStatus, object respond)> GetJobByPageAsync(string pageId, string limit, string offset)
            {
                try
                {
                    // Both guards throw instead of returning, so a failure here lands in the catch
                    // and becomes the 404 result before any request is sent.
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(AppDataReferences.Get_String_Api_Error());

                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) // Server key is null 
                        throw new Exception(AppDataReferences.Get_String_Api_Error());

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "get_job_pages"),
                        new KeyValuePair<string, string>("page_id", pageId),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("offset", offset),
                    });

                    //  sent a HTTP request 
                    HttpResponseMessage response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.Api_V2_Url + Current.AccessToken, formContent), 4);

                    var respond = await response.Content.ReadAsStringAsync();
                    var obj = JsonConvert.DeserializeObject<JobByPageObject>(respond);
                    // The null-conditional makes a body that deserializes to null compare unequal
                    // to 200, so such a reply takes the 400 path instead of throwing.
                    if (obj?.Status == 200)
                    {
                        // License state is read again after the await, so a state that changed
                        // while the request was in flight turns a successful reply into the 404
                        // result.
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(AppDataReferences.Get_String_Api_Error());

                        return (200, obj);
                    }

                    // Malformed JSON makes this parse throw, which also ends in the 404 result.
                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "api/get-job-by-page");
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "api/get-job-by-page", "GetJobByPageAsync");
                    return (404, AppDataReferences.Get_String_Api_Error() + e.Message);
                }
            }
        }
    }
}
