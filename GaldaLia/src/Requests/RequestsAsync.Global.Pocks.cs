/*
 * Sends three form-encoded POST calls for pocks tied to posts: creating one for a post id,
 * fetching one by link id, and reading download info for a post id. Each checks
 * LicenseState.IsValid and the stored access-token setting, sends the GetToken value as
 * server_key, and posts through ApiResponseParser.ExecuteWithRetry with Current.AccessToken
 * appended to the endpoint. The reply maps to (200, parsed object), (400, ErrorObject) after
 * SendFormUrlEncodedAsync, or (404, message) when anything throws. FetchPock judges success by a
 * string status; the other two compare against the number 200.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Pocks;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Global
        {
            /// <summary>
            /// CreatePock sends s=api_pock with the post id and returns a CreatePockObject when
            /// Status is 200. It does not recheck the license after the reply, unlike the other two
            /// methods.
            /// </summary>
            public static async Task<(int respondCode, object respond)> CreatePock(string linkedPostId)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(""));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(""));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("s", "api_pock"),
                        new KeyValuePair<string, string>("post_id", linkedPostId),
                    });

                    // Despite its name, respondString holds the HTTP response; its body is read on
                    // the next line.
                    var respondString = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.PocksApi + Current.AccessToken, formContent), 4);
                    var respond = await respondString.Content.ReadAsStringAsync();

                    var result = JsonConvert.DeserializeObject<CreatePockObject>(respond);
                    if (result?.Status == 200)
                    {
                        return (200, result);
                    }

                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "api_pock");

                    return (400, errorObject);
                }
                catch (Exception e)
                {
                    // The label "api_pock" is shared with ShowPocks, so failures from both methods
                    // appear under one name in the logs.
                    ApiTraceLogger.LogException(e, "api_pock", "", 852);
                    return (404, e.Message);
                }
            }

            /// <summary>
            /// FetchPock sends the post id under link_id with s=api_fetch_pock and parses the reply
            /// as FetchSessionsObject.
            /// </summary>
            public static async Task<(int respondCode, object respond)> FetchPock(string linkedPostId)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("0|0"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(""));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("s", "api_fetch_pock"),
                        new KeyValuePair<string, string>("link_id", linkedPostId),
                    });

                    var respondString = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.FetchPocksApi + Current.AccessToken, formContent), 4);
                    var respond = await respondString.Content.ReadAsStringAsync();

                    var result = JsonConvert.DeserializeObject<FetchSessionsObject>(respond);
                    // Success means Status equals the string "success". Example: a body whose
                    // status is "success" returns 200, while any other value or a null result goes
                    // to the error branch.
                    if (result?.Status == "success")
                    {
                        // A second license check after the await; an invalid state here turns
                        // success into a 404 with the "Error: " prefix.
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("0|0"));

                        return (200, result);
                    }

                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "api_fetch_pock");

                    return (400, errorObject);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "api_fetch_pock", "", 1349);
                    return (404, "Error: " + e.Message);
                }
            }

            /// <summary>
            /// ShowPocks posts only server_key and post_id to DownloadInfoApi, with no s field, and
            /// returns a DownloadInfoObject on Status 200.
            /// </summary>
            public static async Task<(int respondCode, object respond)> ShowPocks(string postId)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("0|0"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(""));

                    var data = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("post_id", postId),
                    };

                    var formContent = new FormUrlEncodedContent(data);

                    var respondString = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.DownloadInfoApi + Current.AccessToken, formContent), 4);
                    var respond = await respondString.Content.ReadAsStringAsync();

                    var result = JsonConvert.DeserializeObject<DownloadInfoObject>(respond);
                    if (result?.Status == 200)
                    {
                        // Rechecked after the reply, as in FetchPock, so a license lost during the
                        // await yields 404.
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("0|0"));

                        return (200, result);
                    }

                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    // Traces under "api_pock", the same label CreatePock uses.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "api_pock");

                    return (400, errorObject);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "api_pock", "", 1496);
                    return (404, "Error: " + e.Message);
                }
            }

        }
    }
}
