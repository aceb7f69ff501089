/*
 * Posts a form-encoded payment request for one of three payment types ("wallet", "authorize",
 * "coinpayments") and maps the reply to a (status, object) tuple. Each method first checks
 * ApiTraceLogger.LicenseState.IsValid and that an access-token setting exists. It then builds the
 * form with the token as server_key and posts it to its own endpoint with Current.AccessToken
 * appended. It reads the body as a MessageObject: Status 200 gives (200, MessageObject) after a
 * second license check, any other status gives (400, ErrorObject) after the request and reply are
 * sent to ApiTraceLogger, and any exception is logged and becomes (404, message text).
 */
using InAppBilling.InAppCore;
using GaldaLia.Classes.Global;
using Newtonsoft.Json;
using System.Net.Http;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Payments
        {
            /// <summary>
            /// amount is a string and is sent unchanged, with no parsing or range check here, so
            /// the server sees exactly what the caller passes.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> PaymentWithWalletAsync(string id, string amount)
            {
                try
                {
                    // Both guards throw inside the try, so a failed check never reaches the caller
                    // as an exception; it comes back as 404 with " Error : " plus the exception
                    // message.
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.Back);
                        
                    // GetSetting only decides whether a token is present; the value actually sent
                    // is read separately through GetToken with the same key.
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(InitializeWoWonder.Key);

                    List<KeyValuePair<string, string>> dataPayment = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("id", id),
                        new KeyValuePair<string, string>("amount", amount),
                        new KeyValuePair<string, string>("type", "wallet"),
                    };
                    var content = new FormUrlEncodedContent(dataPayment);
                     
                    // The POST is wrapped in a lambda and handed to
                    // ApiResponseParser.ExecuteWithRetry with 4 as its second argument, so the
                    // helper starts the call; every invocation of the lambda captures the same
                    // content instance.
                    HttpResponseMessage response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.PaymentWalletApi + Current.AccessToken, content), 4);
                    var contentPayment = await response.Content.ReadAsStringAsync();
                    // If the body deserializes to null, reading Status throws and the catch
                    // returns 404 instead of 400.
                    var objectPayment = JsonConvert.DeserializeObject<MessageObject>(contentPayment);
                    if (objectPayment.Status == 200)
                    {
                        // The license state is read again after the await, so a state that became
                        // invalid while the request ran turns this success into a 404 result.
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(InitializeWoWonder.Back);

                        return (200, objectPayment);
                    }
                    
                    // The same body is parsed a second time, now as ErrorObject, and both the sent
                    // form and the raw reply go to ApiTraceLogger under the "payment_to_upgrade"
                    // tag before the 400 is returned.
                    var errors = JsonConvert.DeserializeObject<ErrorObject>(contentPayment);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(content, contentPayment, "payment_to_upgrade");

                    return (400, errors);
                }
                catch (Exception e)
                { 
                    ApiTraceLogger.LogException(e, "payment_to_upgrade");
                    // This prefix has a leading space and spaces around the colon, while the two
                    // sibling methods use "Error : " without the leading space, so callers
                    // matching the text see two forms.
                    return (404, " Error : " + e.Message);
                }
            }

            /// <summary>
            /// Follows the same flow as the wallet method, but the form carries type "authorize"
            /// and the caller's payid and is posted to PaymentAuthorizeApi; the parameter order is
            /// amount first, then payid.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> PaymentWithAuthorizeNetAsync(string amount, string payid)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.Back);
                        
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(InitializeWoWonder.Key);

                    List<KeyValuePair<string, string>> dataPayment = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("amount", amount),
                        new KeyValuePair<string, string>("type", "authorize"),
                        new KeyValuePair<string, string>("payid", payid),
                    };
                    var content = new FormUrlEncodedContent(dataPayment);
                     
                    HttpResponseMessage response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.PaymentAuthorizeApi + Current.AccessToken, content), 4);
                    var contentPayment = await response.Content.ReadAsStringAsync();
                    var objectPayment = JsonConvert.DeserializeObject<MessageObject>(contentPayment);
                    if (objectPayment.Status == 200)
                    {
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(InitializeWoWonder.Back);

                        return (200, objectPayment);
                    }
                    
                    var errors = JsonConvert.DeserializeObject<ErrorObject>(contentPayment);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(content, contentPayment, "payment_to_upgrade");

                    return (400, errors);
                }
                catch (Exception e)
                { 
                    ApiTraceLogger.LogException(e, "payment_to_upgrade");
                    return (404, "Error : " + e.Message);
                }
            }

            /// <summary>
            /// In this variant the form holds only server_key, type "coinpayments" and amount, with
            /// no id, and goes to PaymentCoinbaseApi; failures are logged under the same
            /// "payment_to_upgrade" tag as the other two methods.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> PaymentWithCoinbaseAsync(string amount)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.Back);
                        
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(InitializeWoWonder.Key);

                    List<KeyValuePair<string, string>> dataPayment = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "coinpayments"),
                        new KeyValuePair<string, string>("amount", amount),
                    };
                    var content = new FormUrlEncodedContent(dataPayment);
                     
                    HttpResponseMessage response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.PaymentCoinbaseApi + Current.AccessToken, content), 4);
                    var contentPayment = await response.Content.ReadAsStringAsync();
                    var objectPayment = JsonConvert.DeserializeObject<MessageObject>(contentPayment);
                    if (objectPayment.Status == 200)
                    {
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(InitializeWoWonder.Back);

                        return (200, objectPayment);
                    }
                    
                    var errors = JsonConvert.DeserializeObject<ErrorObject>(contentPayment);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(content, contentPayment, "payment_to_upgrade");

                    return (400, errors);
                }
                catch (Exception e)
                { 
                    ApiTraceLogger.LogException(e, "payment_to_upgrade");
                    return (404, "Error : " + e.Message);
                }
            }
        }
    }
}
