/*
 * Sends three form-encoded POST calls to the server. The first sends a latitude/longitude pair
 * tagged with type "action", the second fetches a named data set (by default "common_things"), and
 * the third reads the settings endpoint. Each method first checks ApiTraceLogger.LicenseState and
 * the stored access-token setting. It then builds its form with the value from GetToken, appends
 * Current.AccessToken to the endpoint URL and sends through ApiResponseParser.ExecuteWithRetry.
 * Results come back as a (code, object) tuple: 200 with the parsed body, 400 with an ErrorObject
 * after the exchange is passed to SendFormUrlEncodedAsync, or 404 with a prefixed message for any
 * exception, including the guard failures.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using InitializeBriteRio = GaldaLia.InitializeWoWonder;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Global
        {
            /// <summary>
            /// Returns (200, MessageObject) only when the parsed Status is 200. A body that
            /// deserializes to null, such as an empty string, fails that check and takes the 400
            /// path.
            /// </summary>
            public static async Task<(int respondCode, object respond)> GetAction(string lat, string lng)
            {
                try
                {
                    // The guard throws instead of returning, so the single catch block below turns
                    // it into the 404 tuple. For example, an invalid license yields (404, "Error
                    // >> " + the text BinaryD returns).
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD("Lbl_CheckYourInternetConnection"));

                    // A missing or empty token setting stops the call before any network traffic.
                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD("Text_PurchaseCode_Emtpy"));

                    var keyValues = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("hash", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "action"),
                        new KeyValuePair<string, string>("lat", lat),
                        new KeyValuePair<string, string>("lng", lng),
                    };
                    var formContent = new FormUrlEncodedContent(keyValues);

                    // Passing a lambda lets ExecuteWithRetry start PostAsync itself, handing the
                    // same form content to each call it makes. The token travels both in the hash
                    // field and appended to the URL.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.ApiBaseUrl + Current.AccessToken, formContent), 4);
                    var respond = response?.Content;
                    var sResponse = await respond.ReadAsStringAsync();

                    // Malformed JSON throws here and ends in the 404 branch rather than 400.
                    var dataResult = JsonConvert.DeserializeObject<MessageObject>(sResponse);
                    if (dataResult?.Status == 200)
                    {
                        // The license is checked again after the reply, so a state that turned
                        // invalid while awaiting still converts a successful reply into a 404.
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD("Lbl_CheckYourInternetConnection"));

                        return (200, dataResult);
                    }

                    // Reparses the same body as ErrorObject for the caller. The form and the raw
                    // reply go to SendFormUrlEncodedAsync before returning.
                    var error = JsonConvert.DeserializeObject<ErrorObject>(sResponse);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, sResponse, "GetAction");
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "GetAction", "RequestsAsync.Global", 1449);
                    return (404, "Error >> " + e.Message);
                }
            }

            /// <summary>
            /// The type argument becomes the fetch field, so callers can request other data sets
            /// from the same endpoint. A 200 reply is returned as FetchCommonThingsObject.
            /// </summary>
            public static async Task<(int respondCode, object respond)> FetchCommonThings(string type = "common_things")
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD("Lbl_CheckYourInternetConnection"));

                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD("Text_PurchaseCode_Emtpy"));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("hash", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("fetch", type),
                    });

                    // Posts to GetRequestConfig rather than ApiBaseUrl, with the same retry
                    // wrapper and form reuse as GetAction.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.GetRequestConfig + Current.AccessToken, formContent), 4);
                    var respond = response?.Content;
                    var sResponse = await respond.ReadAsStringAsync();

                    var dataResult = JsonConvert.DeserializeObject<FetchCommonThingsObject>(sResponse);
                    if (dataResult?.Status == 200)
                    {
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD("Lbl_CheckYourInternetConnection"));

                        return (200, dataResult);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(sResponse);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, sResponse, "FetchCommonThings");
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "FetchCommonThings", "RequestsAsync.Global", 1164);
                    return (404, "Error >> " + e.Message);
                }
            }

            /// <summary>
            /// Unlike the other two methods, the body is never parsed. Any reply that can be read
            /// comes back as (200, raw string), even one whose JSON carries an error status, so
            /// callers must inspect the text themselves.
            /// </summary>
            public static async Task<(int respondCode, object respond)> LastDataAppVersion()
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD("Lbl_CheckYourInternetConnection"));

                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD("Text_PurchaseCode_Emtpy"));

                    var keyValues = new[]
                    {
                        new KeyValuePair<string, string>("hash", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey))
                    };
                    var formContent = new FormUrlEncodedContent(keyValues);

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.GetSettingsConfig + Current.AccessToken, formContent), 4);
                    var respond = response?.Content;
                    var sResponse = await respond.ReadAsStringAsync();

                    return (200, sResponse);
                }
                catch (Exception e)
                {
                    // An exception while sending or reading is the only way this method returns a
                    // code other than 200.
                    ApiTraceLogger.LogException(e, "LastDataAppVersion", "RequestsAsync.Global", 46);
                    return (404, "Error >> " + e.Message);
                }
            }
        }
    }
}
