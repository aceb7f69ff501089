/*
 * Two wallet deposit calls that share one flow and differ only in the endpoint they post to and
 * the name they log under. Each call checks LicenseState.IsLoggedIn and the stored access-token
 * setting. It then builds a form from the access token, the caller's type id and every entry of
 * the caller's dictionary, and posts it through the shared client's ExecuteWithRetry. A body
 * Status of 200 yields (200, MessageObject), after the login state is confirmed once more. Any
 * other status yields (400, ErrorObject) after the exchange is traced. Exceptions yield (404,
 * ApiRequest.ErrorMessage followed by the exception text).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using static GaldaLia.InitializeWoWonder;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Payments
        {
            /// <summary>
            /// Posts a deposit form to PaymentTwoUrl. Here id is sent as the type value, not as an
            /// identifier, and data supplies the remaining form fields.
            /// </summary>
            public static async Task<(int Code, object Data)> DepositPayPal(string id, Dictionary<string, string> data)
            {
                try
                {
                    // These guards test IsLoggedIn. The gateway methods in the other payment file
                    // test IsValid instead. The thrown text comes from BinaryD applied to the
                    // statically imported GetWalletSystemStatus value.
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(GetWalletSystemStatus));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ErrorAccessToken));

                    // The form always opens with two fixed pairs: ServerKeywords.Id carries the
                    // access token and ServerKeywords.Type carries the id argument.
                    var list = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>(ServerKeywords.Id, InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(ServerKeywords.Type, id),
                    };

                    // Caller entries follow in dictionary enumeration order. A key equal to one of
                    // the fixed keys is sent as a second pair, not as a replacement. A null
                    // dictionary makes Select throw, which becomes a 404, and an empty one sends
                    // only the two fixed pairs.
                    list.AddRange(data.Select(item => new KeyValuePair<string, string>(item.Key, item.Value)));

                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(list);
                    // The URL is PaymentTwoUrl with Current.AccessToken appended. ExecuteWithRetry
                    // receives the number 4, and the same formContent instance is reused by each
                    // PostAsync the lambda makes.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.PaymentTwoUrl + Current.AccessToken, formContent), 4);
                    string json = await response.Content.ReadAsStringAsync();
                    // Success depends on the body's Status field. A body that deserializes to null
                    // makes the Status read throw, and the catch turns that into 404.
                    var settingsData = JsonConvert.DeserializeObject<MessageObject>(json);
                    if (settingsData.Status == 200)
                    {
                        // Login state is checked again after the request completes, so a session
                        // that ended meanwhile turns a successful deposit into a 404.
                        if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                            throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(GetWalletSystemStatus));
                        return (200, settingsData);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(json);
                    // On failure the form and reply are traced under the Methods.Phone.PhoneCheck
                    // label, not under a deposit-specific name.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, json, Methods.Phone.PhoneCheck);
                    return (400, error);
                }
                catch (Exception exception)
                {
                    // The exception is logged with the PhoneCheck label, the method name and the
                    // number as given. The 404 message is ApiRequest.ErrorMessage joined directly
                    // to the exception text, with no separator added.
                    ApiTraceLogger.LogException(exception, Methods.Phone.PhoneCheck, "DepositPayPal", 269);
                    return (404, ApiRequest.ErrorMessage + exception.Message);
                }
            }

            /// <summary>
            /// Same flow as DepositPayPal, except that the form goes to PaymentOneUrl and the catch
            /// logs under its own name and number.
            /// </summary>
            public static async Task<(int Code, object Data)> DepositSkrill(string id, Dictionary<string, string> data)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(GetWalletSystemStatus));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ErrorAccessToken));

                    var list = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>(ServerKeywords.Id, InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(ServerKeywords.Type, id),
                    };

                    // As in DepositPayPal, the caller's entries are appended after the two fixed
                    // pairs. A null dictionary ends in the catch.
                    list.AddRange(data.Select(item => new KeyValuePair<string, string>(item.Key, item.Value)));

                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(list);
                    // The only functional difference from DepositPayPal is PaymentOneUrl here,
                    // where DepositPayPal uses PaymentTwoUrl.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.PaymentOneUrl + Current.AccessToken, formContent), 4);
                    string json = await response.Content.ReadAsStringAsync();
                    var settingsData = JsonConvert.DeserializeObject<MessageObject>(json);
                    if (settingsData.Status == 200)
                    {
                        if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                            throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(GetWalletSystemStatus));
                        return (200, settingsData);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(json);
                    // Failures are traced with the PhoneCheck label, the same label DepositPayPal
                    // uses.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, json, Methods.Phone.PhoneCheck);
                    return (400, error);
                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception, Methods.Phone.PhoneCheck, "DepositSkrill", 704);
                    return (404, ApiRequest.ErrorMessage + exception.Message);
                }
            }
        }
    }
}
