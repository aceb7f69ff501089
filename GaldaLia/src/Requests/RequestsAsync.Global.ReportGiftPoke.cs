/*
 * Sends report, gift and poke requests to a remote API as form-encoded POSTs and hands back a
 * status code paired with a dynamically typed result. All three methods follow the same steps:
 * check the license state and the stored access token, build the form, post it through
 * ApiResponseParser.ExecuteWithRetry, then deserialize the body. A body whose Status is 200
 * returns (200, typed object). Any other body is parsed as ErrorObject, traced together with the
 * sent form, and returned as (400, error). Any exception is logged and returned as (404, message
 * string), so callers must check apiStatus before using respond.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Android.App;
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
            /// Reports the given user with a text reason; on success respond is a
            /// FetchCommonThingsObject.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> User_Report(string userId, string text)
            {
                try
                {
                    // Both checks run before any network call, so a failure here skips straight to
                    // the catch block and yields (404, message).
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ErrorMesseges.NoInternetMessage);

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ErrorMesseges.EmptyAccessTokenMessage);

                    // The token sent in the form comes from GetToken, while the emptiness check
                    // above reads GetSetting with the same key.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("user_id", userId),
                        new KeyValuePair<string, string>("text", text)
                    });

                    // The post is passed as a lambda so ExecuteWithRetry can issue it again on
                    // each attempt, with 4 as its count argument; the URL is the endpoint with
                    // Current.AccessToken appended.
                    var respond = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.ReportUser + Current.AccessToken, formContent), 4);

                    var stringResponse = await respond.Content.ReadAsStringAsync();
                    var json = JsonConvert.DeserializeObject<FetchCommonThingsObject>(stringResponse);
                    // The null-conditional lets a body that deserializes to null, such as the
                    // literal "null", fall through to the error branch; a body that is not JSON
                    // makes DeserializeObject throw and ends in the catch.
                    if (json?.Status == 200)
                    {
                        // The license state is checked again after a successful response, so a 200
                        // reply can still become a 404 result.
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(InitializeWoWonder.ErrorMesseges.NoInternetMessage);

                        return (200, json);
                    }

                    // The same response text is parsed a second time, now as the error shape,
                    // before being traced with the form that produced it.
                    var error = JsonConvert.DeserializeObject<ErrorObject>(stringResponse);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, stringResponse, "User_Report");
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "User_Report", "15", 1119);
                    // Only this method prefixes " Text: " to the exception message it returns.
                    return (404, " Text: " + e.Message);
                }
            }

            /// <summary>
            /// Sends a gift to a user; on success respond is a GiftObject; the form fixes type to
            /// "send".
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> Send_Gift(string userId, string giftId)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ErrorMesseges.NoInternetMessage);

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ErrorMesseges.EmptyAccessTokenMessage);

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("replay", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "send"),
                        new KeyValuePair<string, string>("user_id", userId),
                        new KeyValuePair<string, string>("gift_id", giftId)
                    });

                    var respond = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.Gift + Current.AccessToken, formContent), 4);

                    var stringResponse = await respond.Content.ReadAsStringAsync();
                    var json = JsonConvert.DeserializeObject<GiftObject>(stringResponse);
                    // Unlike the other two methods, a 200 here is returned without the second
                    // license check.
                    if (json?.Status == 200)
                        return (200, json);

                    var error = JsonConvert.DeserializeObject<ErrorObject>(stringResponse);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, stringResponse, "Send_Gift");
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "Send_Gift", "15", 940);
                    return (404, e.Message);
                }
            }

            /// <summary>
            /// Fetches pokes for the current session; on success respond is a PokeObject.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> GetPokes()
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ErrorMesseges.NoInternetMessage);

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ErrorMesseges.EmptyAccessTokenMessage);

                    // Only the key and the fixed method name are posted; no user id is sent.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("method", "fetch_pokes")
                    });

                    var respond = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.Pokes + Current.AccessToken, formContent), 4);

                    var stringResponse = await respond.Content.ReadAsStringAsync();
                    var json = JsonConvert.DeserializeObject<PokeObject>(stringResponse);
                    if (json?.Status == 200)
                    {
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(InitializeWoWonder.ErrorMesseges.NoInternetMessage);

                        return (200, json);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(stringResponse);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, stringResponse, "GetPokes");
                    return (400, error);
                }
                catch (Exception e)
                {
                    // Each method passes its own name and fixed arguments to LogException, so log
                    // entries can be told apart.
                    ApiTraceLogger.LogException(e, "GetPokes", "15", 763);
                    return (404, e.Message);
                }
            }
        }
    }
}
