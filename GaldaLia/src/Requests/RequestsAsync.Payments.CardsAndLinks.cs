/*
 * Requests payment actions for the account whose token is stored: a SecurionPay wallet charge,
 * adding a card, and a PayPal link for a wallet top-up or pro upgrade. Each method checks
 * ApiTraceLogger.LicenseState and the stored access token, posts a form with user_id taken from
 * GetToken, and parses the JSON reply. The form goes to an ApiEndpoints URL with
 * Current.AccessToken appended. Results come back as (code, result): 200 with the parsed object,
 * 400 with an ErrorObject after the exchange is logged, and 404 with "ErrorMessage  " plus the
 * exception text when anything throws. The SecurionPay call reads a string ApiStatus, while the
 * other two read an integer Status.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using InAppBilling.InAppCore;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Payments;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Payments
        {
            //============================= SECURION PAY ( Wallet ) ============================= 

            /// <summary>
            /// Send a payment request for verification and processing
            /// </summary>
            /// <param name="token">
            /// This token is returned by the 'createToken' function or using Checkout request. 
            /// It may also be created with Stripe or Securion Pay's API directly.
            /// </param>
            public static async Task<(int respondCode, object result)> FetchSecurionPayResultObject(string token)
            {
                // Any exception in the block, including the guard failures below, is caught and
                // returned as 404 rather than thrown to the caller.
                try
                {
                    // The guards throw an exception built by BinaryD, so a failed license state or
                    // an empty token setting ends in the catch without a request.
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("InitializeSecurionPay_Failed"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("InitializeSecurionPay_Failed"));

                    // user_id carries the access token from GetToken, and token carries the
                    // caller's payment token. A fixed secret field is also sent.
                    var formContent = new FormUrlEncodedContent(new[]
                                                                {
                                                                    new KeyValuePair<string, string>("user_id", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                                                                    new KeyValuePair<string, string>("secret", "SECRET_KEY_PLACEHOLDER"),
                                                                    new KeyValuePair<string, string>("token", token)
                                                                }
                    );

                    // The request goes to SecurionOrderUrl plus Current.AccessToken. The lambda
                    // lets each retry attempt post the same form again.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.SecurionOrderUrl + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();

                    // Convert Json string to POJO Class 
                    var obj = JsonConvert.DeserializeObject<InitializeSecurionPayObject>(respond);
                    // ApiStatus is compared as the string "200", and the null-conditional sends a
                    // null parse result to the error path.
                    if (obj?.ApiStatus == "200")
                    {
                        // The license state is checked again after a successful reply. If it is no
                        // longer valid, the throw turns the success into a 404.
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("InitializeSecurionPay_Failed"));

                        return (200, obj);
                    }

                    //If something went wrong 
                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    // The raw reply is parsed as ErrorObject just above, then logged together with
                    // the sent form under "FetchSecurionPayResultObject".
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "FetchSecurionPayResultObject");
                    return (400, error); // Request API Is Wrong 
                }
                catch (Exception e)
                {
                    // The caller gets 404 with the exception text prefixed by "ErrorMessage  ".
                    ApiTraceLogger.LogException(e, "FetchSecurionPayResultObject", "", 872);
                    return (404, "ErrorMessage  " + e.Message);
                }
            }

            //============================= SECURION PAY  ( Add Card ) ============================= 

            /// <summary>
            /// Send a payment request for verification and processing
            /// </summary>
            /// <param name="token">
            /// This token is returned by the 'createToken' function or using Checkout request. 
            /// It may also be created with Stripe or Securion Pay's API directly.
            /// </param>
            public static async Task<(int respondCode, object result)> StripeAddCard(string token)
            {
                // Posts to PaymentRequestUrl and parses the reply as MessageObject. The guards and
                // the 400/404 handling match FetchSecurionPayResultObject.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("InitializeSecurionPay_Failed"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("InitializeSecurionPay_Failed"));

                    // The field set is the same as in the SecurionPay wallet call, and only the
                    // endpoint and the reply type differ.
                    var formContent = new FormUrlEncodedContent(new[]
                                                                {
                                                                    new KeyValuePair<string, string>("user_id", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                                                                    new KeyValuePair<string, string>("secret", "SECRET_KEY_PLACEHOLDER"),
                                                                    new KeyValuePair<string, string>("token", token)
                                                                }
                    );

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.PaymentRequestUrl + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();

                    // Convert Json string to POJO Class
                    var obj = JsonConvert.DeserializeObject<MessageObject>(respond);
                    // obj is dereferenced without a null check, so an empty reply throws here and
                    // the catch returns 404 instead of 400.
                    if (obj.Status == 200)
                    {
                        return (200, obj);
                    }

                    //If something went wrong 
                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    // The sent form and raw reply are logged under "StripeAddCard" before the
                    // ErrorObject is returned with 400.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "StripeAddCard");
                    return (400, error); // Request API Is Wrong 
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "StripeAddCard", "", 963);
                    return (404, "ErrorMessage  " + e.Message);
                }
            }

            //============================= PayPal ( Wallet - Pro ) ============================= 

            /// <summary>
            /// add_wallet_balance , go_pro
            /// </summary>
            /// <param name="amount"></param>
            /// <param name="type"> add_wallet_balance , go_pro </param>
            public static async Task<(int respondCode, object result)> FetchPayPalLink(string amount, string type)
            {
                try
                {
                    // Same guard pattern as the card methods, but the exception comes from a
                    // different BinaryD argument.
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("InitializePayPal_Failed"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("InitializePayPal_Failed"));

                    // Sends "s" as the fixed value "callback" along with the caller's amount and
                    // type, both as strings. type is one of the values named in the summary above.
                    var formContent = new FormUrlEncodedContent(new[]
                                                                {
                                                                    new KeyValuePair<string, string>("user_id", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                                                                    new KeyValuePair<string, string>("s", "callback"),
                                                                    new KeyValuePair<string, string>("amount", amount),
                                                                    new KeyValuePair<string, string>("type", type)
                                                                }
                    );

                    // Posts to the same PaymentRequestUrl as StripeAddCard, so the form fields
                    // decide which action the server takes.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.PaymentRequestUrl + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();

                    // Convert Json string to POJO Class 
                    var obj = JsonConvert.DeserializeObject<MessageObject>(respond);
                    // As in StripeAddCard, a null parse result throws on this dereference and is
                    // returned as 404.
                    if (obj.Status == 200)
                    {
                        return (200, obj);
                    }

                    //If something went wrong 
                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    // Logs the form and reply under "FetchPayPalLink" before the 400 result is
                    // returned.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "FetchPayPalLink");
                    return (400, error); // Request API Is Wrong 
                }
                catch (Exception e)
                {
                    // Exceptions from the guards, the network, parsing or logging all end here
                    // with code 404.
                    ApiTraceLogger.LogException(e, "FetchPayPalLink", "", 1008);
                    return (404, "ErrorMessage  " + e.Message);
                }
            }
        }
    }
}
