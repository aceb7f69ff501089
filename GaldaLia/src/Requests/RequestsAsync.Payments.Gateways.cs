/*
 * Client calls for several payment gateways, most built on one template. Each checks
 * LicenseState.IsValid and, in most methods, the stored access-token setting. It then posts a form
 * with the access token and gateway fields to PaymentUrl plus Current.AccessToken through
 * ExecuteWithRetry, and reads MessageObject.Status from the reply body. A status of 200 returns
 * (200, data); anything else returns (400, ErrorObject), usually after SendFormUrlEncodedAsync
 * traces the exchange. Exceptions return (404, the localized Lbl_TryAgainLater text, a space and
 * the exception message), logged under a gateway label. FundingPayAsync, PaySeraAsync and both
 * CashFree status methods change this flow in ways described at each.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Android.App;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Event;
using GaldaLia.Classes.Message;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Page;
using GaldaLia.Classes.Posts;
using GaldaLia.Classes.User;
using Exception = System.Exception;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Payments
        {  
            #region Payments
            
            /// <summary>
            /// Reports an AamarPay result to the server. merTxnid is sent as aamarpay_id, optA as
            /// user_id and payStatus as aamarpay_status, all passed through unchanged.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> AamarPaySuccessAsync(string price, string merTxnid, string optA, string payStatus)
            {
                try
                {
                    // Both guards throw rather than return. The catch below turns them into the
                    // same 404 tuple that network or parsing failures produce.
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 60938)));

                    // The guard reads the token with GetSetting, while the form below reads it
                    // with GetToken. Only an empty or null setting stops the call.
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Error_display_problems_while_logging_try_again_later"));


                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "aamarpay"),
                        new KeyValuePair<string, string>("amount", price),
                        new KeyValuePair<string, string>("aamarpay_id", merTxnid),
                        new KeyValuePair<string, string>("user_id", optA),
                        new KeyValuePair<string, string>("aamarpay_status", payStatus)
                    });
                    // The URL is PaymentUrl with Current.AccessToken appended. ExecuteWithRetry
                    // receives the number 4, and the lambda reuses the same formContent on each
                    // attempt.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.PaymentUrl + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    var data = JsonConvert.DeserializeObject<MessageObject>(respond);
                    // Success comes from the body's Status field, not from the HTTP code. A null
                    // deserialization makes this line throw, which the catch turns into a 404.
                    if (data.Status == 200)
                        return (200, data);
                    
                    // The same response string is parsed a second time, this time as ErrorObject.
                    // The caller gets it as a dynamic payload with code 400.
                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "aamarpay");
                    return (400, error);
                }
                catch (Exception e)
                {
                    // LogException is called on the exception with the gateway label.
                    e.LogException("aamarpay");
                    // Example: with the localized text "Try again later" and an exception message
                    // "timeout", the payload becomes "Try again later timeout".
                    return (404, (Application.Context.GetText(Resource.String.Lbl_TryAgainLater) + " " + e.Message));
                }
            }  
            
            /// <summary>
            /// Confirms a Flutterwave transaction. The form has type "flutter" and the transaction
            /// id, and failures are traced and logged under the label "flutter".
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> FlutteWaveSuccessAsync(string transactionId)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 60938)));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Error_display_problems_while_logging_try_again_later"));


                    // Only three fields are sent. Any amount or user details must already be on
                    // the server side for this transaction id.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "flutter"),
                        new KeyValuePair<string, string>("transaction_id", transactionId),
                    });
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.PaymentUrl + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    var data = JsonConvert.DeserializeObject<MessageObject>(respond);
                    if (data.Status == 200)
                        return (200, data);
                    
                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "flutter");
                    return (400, error);
                }
                catch (Exception e)
                {
                    e.LogException("flutter");
                    return (404, (Application.Context.GetText(Resource.String.Lbl_TryAgainLater) + " " + e.Message));
                }
            }
            
            /// <summary>
            /// Starts a Flutterwave payment. Unlike most calls here, the gateway is named under the
            /// key "payment" rather than "type", alongside the payer's email and the amount.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> InitializeFlutteWaveAsync(string email, string amount)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 60938)));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Error_display_problems_while_logging_try_again_later"));


                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("payment", "flutterwave"),
                        new KeyValuePair<string, string>("email", email),
                        new KeyValuePair<string, string>("amount", amount)
                    });
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.PaymentUrl + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    var data = JsonConvert.DeserializeObject<MessageObject>(respond);
                    if (data.Status == 200)
                        return (200, data);
                    
                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "flutterwave");
                    return (400, error);
                }
                catch (Exception e)
                {
                    e.LogException("flutterwave");
                    return (404, (Application.Context.GetText(Resource.String.Lbl_TryAgainLater) + " " + e.Message));
                }
            }
            
            /// <summary>
            /// Charges a card through the "authorize" type. The card number, month, year, CVC and
            /// amount go as raw strings with no local validation, so format errors surface only in
            /// the server's reply.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> TopWalletAuthorizeNetAsync(string cardNumber, string cardMonth, string cardYear, string cardCvc, string price)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 60938)));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Error_display_problems_while_logging_try_again_later"));


                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "authorize"),
                        new KeyValuePair<string, string>("card_number", cardNumber),
                        new KeyValuePair<string, string>("card_month", cardMonth),
                        new KeyValuePair<string, string>("card_year", cardYear),
                        new KeyValuePair<string, string>("card_cvc", cardCvc),
                        new KeyValuePair<string, string>("amount", price)
                    });
                    // On a non-200 body, the whole form, including the card fields, is passed to
                    // SendFormUrlEncodedAsync with the reply.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.PaymentUrl + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    var data = JsonConvert.DeserializeObject<MessageObject>(respond);
                    if (data.Status == 200)
                        return (200, data);
                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "authorize");
                    return (400, error);
                }
                catch (Exception e)
                {
                    e.LogException("authorize");
                    return (404, (Application.Context.GetText(Resource.String.Lbl_TryAgainLater) + " " + e.Message));
                }
            }
            
            /// <summary>
            /// Requests an account upgrade with type "upgrade". proType is forwarded as pro_type
            /// without any check.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> UpgradeAsync(string proType)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 60938)));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Error_display_problems_while_logging_try_again_later"));


                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "upgrade"),
                        new KeyValuePair<string, string>("pro_type", proType)
                    });
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.PaymentUrl + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    var data = JsonConvert.DeserializeObject<MessageObject>(respond);
                    if (data.Status == 200)
                        return (200, data);
                    
                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "upgrade");
                    return (400, error);
                }
                catch (Exception e)
                {
                    e.LogException("upgrade");
                    return (404, (Application.Context.GetText(Resource.String.Lbl_TryAgainLater) + " " + e.Message));
                }
            }
            
            /// <summary>
            /// Sends a Stripe token and amount with type "stripe". The server performs the charge,
            /// and this method only relays the Status it reports.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> StripeAsync(string token, string price)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 60938)));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Error_display_problems_while_logging_try_again_later"));


                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "stripe"),
                        new KeyValuePair<string, string>("token", token),
                        new KeyValuePair<string, string>("amount", price)
                    });
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.PaymentUrl + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    var data = JsonConvert.DeserializeObject<MessageObject>(respond);
                    if (data.Status == 200)
                        return (200, data);
                    
                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "stripe");
                    return (400, error);
                }
                catch (Exception e)
                {
                    e.LogException("stripe");
                    return (404, (Application.Context.GetText(Resource.String.Lbl_TryAgainLater) + " " + e.Message));
                }
            } 
            
            /// <summary>
            /// Asks the server to create Stripe payment intents for the given amount and currency.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> StripeCreatePaymentIntentsAsync(string stripePublishableKey, string amount, string currency)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 60938)));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Error_display_problems_while_logging_try_again_later"));
                    
                    // The form carries only the access token, the type, the amount and the
                    // currency.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "stripe_create_payment_intents"),
                        new KeyValuePair<string, string>("amount", amount),
                        new KeyValuePair<string, string>("currency", currency)
                    });
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.PaymentUrl + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    var data = JsonConvert.DeserializeObject<MessageObject>(respond);
                    if (data.Status == 200)
                        return (200, data);
                    
                    // Unlike the other gateway calls, a failed reply here is returned without
                    // being passed to SendFormUrlEncodedAsync.
                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    return (400, error);
                }
                catch (Exception e)
                {
                    e.LogException("stripe_create_payment_intents");
                    return (404, (Application.Context.GetText(Resource.String.Lbl_TryAgainLater) + " " + e.Message));
                }
            }
            
            /// <summary>
            /// Reports a Paysera callback. request is the callback URL or string, and dict holds
            /// the query values already parsed from it.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> PaySeraAsync(string request, Dictionary<string, string> dict)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 60938)));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Error_display_problems_while_logging_try_again_later"));
                    
                    // An empty dictionary skips the network entirely and returns 200 with the
                    // URL-decoded request string, not a MessageObject. Callers must tell the two
                    // payload types apart. A null dict throws here and becomes a 404.
                    if (dict.Count <= 0)
                        return (200, WoWonderTools.UrlDecode(request));
                    
                    // data is the text after the last "/" of request. For example, "a/b/xyz" gives
                    // "xyz", and a request ending in "/" gives an empty string. A key missing from
                    // dict yields the default pair, so its Value is null.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "paysera"),
                        new KeyValuePair<string, string>("data", request.Split('/').LastOrDefault() ?? ""),
                        new KeyValuePair<string, string>("status", dict.FirstOrDefault(a => a.Key == "status").Value),
                        new KeyValuePair<string, string>("amount", dict.FirstOrDefault(a => a.Key == "amount").Value),
                        new KeyValuePair<string, string>("currency", dict.FirstOrDefault(a => a.Key == "currency").Value),
                        new KeyValuePair<string, string>("orderid", dict.FirstOrDefault(a => a.Key == "orderid").Value),
                        new KeyValuePair<string, string>("payment", dict.FirstOrDefault(a => a.Key == "payment").Value),
                    });
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.PaymentUrl + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    var data = JsonConvert.DeserializeObject<MessageObject>(respond);
                    if (data.Status == 200)
                        return (200, data);
                    
                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "paysera");
                    return (400, error);
                }
                catch (Exception e)
                {
                    e.LogException("paysera");
                    return (404, (Application.Context.GetText(Resource.String.Lbl_TryAgainLater) + " " + e.Message));
                }
            }
            
            /// <summary>
            /// Starts a Paysera payment. The form holds only the access token and the amount, with
            /// no type or payment key, and failures are traced and logged as "paysera".
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> InitializePaySeraAsync(string type, string amount)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 60938)));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Error_display_problems_while_logging_try_again_later"));


                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("amount", amount)
                    });
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.PaymentUrl + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    var data = JsonConvert.DeserializeObject<MessageObject>(respond);
                    if (data.Status == 200)
                        return (200, data);
                    
                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "paysera");
                    return (400, error);
                }
                catch (Exception e)
                {
                    e.LogException("paysera");
                    return (404, (Application.Context.GetText(Resource.String.Lbl_TryAgainLater) + " " + e.Message));
                } 
            }
            
            /// <summary>
            /// Starts an Iyzipay payment with type "iyzipay" and the amount.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> IyziPayAsync(string price)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 60938)));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Error_display_problems_while_logging_try_again_later"));


                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "iyzipay"),
                        new KeyValuePair<string, string>("amount", price)
                    });
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.PaymentUrl + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    var data = JsonConvert.DeserializeObject<MessageObject>(respond);
                    if (data.Status == 200)
                        return (200, data);
                    
                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "iyzipay");
                    return (400, error);
                }
                catch (Exception e)
                {
                    e.LogException("iyzipay");
                    return (404, (Application.Context.GetText(Resource.String.Lbl_TryAgainLater) + " " + e.Message));
                } 
            }
            
            /// <summary>
            /// Confirms an Iyzipay payment by sending the conversation id and token under
            /// payment_type "iyzipay". This differs from the "type" key that IyziPayAsync uses.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> IyziPaySuccessAsync(string conversationId, string token)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 60938)));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Error_display_problems_while_logging_try_again_later"));


                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("payment_type", "iyzipay"),
                        new KeyValuePair<string, string>("conversation_id", conversationId),
                        new KeyValuePair<string, string>("token", token)
                    });
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.PaymentUrl + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    var data = JsonConvert.DeserializeObject<MessageObject>(respond);
                    if (data.Status == 200)
                        return (200, data);
                    
                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "iyzipay");
                    return (400, error);
                }
                catch (Exception e)
                {
                    e.LogException("iyzipay");
                    return (404, (Application.Context.GetText(Resource.String.Lbl_TryAgainLater) + " " + e.Message));
                } 
            }
            
            /// <summary>
            /// Starts a SecurionPay payment. This method has only the license guard. There is no
            /// access-token setting check, yet GetToken is still used to fill the form.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> InitializeSecurionPayAsync(string price)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 60938)));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "securionpay"),
                        new KeyValuePair<string, string>("amount", price)
                    });
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.PaymentUrl + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    var data = JsonConvert.DeserializeObject<MessageObject>(respond);
                    if (data.Status == 200)
                        return (200, data);
                    
                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "securionpay");
                    return (400, error);
                }
                catch (Exception e)
                {
                    e.LogException("securionpay");
                    return (404, (Application.Context.GetText(Resource.String.Lbl_TryAgainLater) + " " + e.Message));
                }
            }
            
            /// <summary>
            /// Confirms a SecurionPay charge by its id, with the gateway named under
            /// "payment_type".
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> SecurionPayAsync(string charge)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 60938)));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Error_display_problems_while_logging_try_again_later"));


                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("charge_id", charge),
                        new KeyValuePair<string, string>("payment_type", "securionpay")
                    });
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.PaymentUrl + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    var data = JsonConvert.DeserializeObject<MessageObject>(respond);
                    if (data.Status == 200)
                        return (200, data);
                    
                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "securionpay");
                    return (400, error);
                }
                catch (Exception e)
                {
                    e.LogException("securionpay");
                    return (404, (Application.Context.GetText(Resource.String.Lbl_TryAgainLater) + " " + e.Message));
                } 
            }
            
            /// <summary>
            /// Pays toward a funding entry. It uses its own endpoint and token check rather than
            /// PaymentUrl and the stored setting.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> FundingPayAsync(string fundId, string amount)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 60938)));

                    // The check rejects a null or empty Current.AccessToken and the literal
                    // strings "null" and "Null", all with a localized please-login message. Other
                    // casings such as "NULL" pass.
                    if (Current.AccessToken == null || Current.AccessToken == "" || Current.AccessToken == "null" || Current.AccessToken == "Null" || string.IsNullOrEmpty(Current.AccessToken))
                        throw new Exception(Application.Context.GetString(Resource.String.Lbl_Please_login_try_again));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("fund_id", fundId),
                        new KeyValuePair<string, string>("price", amount)
                    });
                    // The URL is PostUrl followed by GetFundingsApi and Current.AccessToken. The
                    // form sends the amount under the key "price", not "amount".
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.PostUrl + InitializeWoWonder.GetFundingsApi + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    var data = JsonConvert.DeserializeObject<MessageObject>(respond);
                    if (data.Status == 200)
                        return (200, data);
                    
                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    // Tracing and logging here use the localized Lbl_payment_details string as the
                    // label, so the label changes with the device language.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, Application.Context.GetString(Resource.String.Lbl_payment_details));
                    return (400, error);
                }
                catch (Exception e)
                {
                    e.LogException(Application.Context.GetString(Resource.String.Lbl_payment_details));
                    return (404, (Application.Context.GetText(Resource.String.Lbl_TryAgainLater) + " " + e.Message));
                }
            }
            
            /// <summary>
            /// Asks Cashfree directly for an order's status and returns it as a string. The app
            /// server is not involved, and the client id and secret go in request headers.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> CashFreeGetStatusAsync(string appId, string secretKey, string orderId, string cashfreeMode)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 60938)));

                    // Only the exact string "LIVE" selects the live base URL. Any other mode,
                    // including "live" or null, uses the sandbox.
                    var baseUrl = cashfreeMode == "LIVE" ? InitializeWoWonder.CashFreeLiveUrl : InitializeWoWonder.CashFreeSandboxUrl;
                    // The URL is the base, then the order id, then "/orders", with no separator
                    // added between the base and the id.
                    var url = baseUrl + orderId + "/orders";

                    HttpRequestMessage request = new HttpRequestMessage
                    {
                        RequestUri = new Uri(url),
                        Method = HttpMethod.Get
                    };
                    request.Headers.Add("x-api-version", "2022-09-01");
                    request.Headers.Add("x-client-id", appId);
                    request.Headers.Add("x-client-secret", secretKey);
                    // Each call builds its own handler with an empty cookie container and a new
                    // HttpClient. The shared client and its retry wrapper are not used.
                    var handler = new HttpClientHandler
                    {
                        CookieContainer = new CookieContainer()
                    };
                    var client = new HttpClient(handler);
                    var response = await client.SendAsync(request);
                    // Here success is the HTTP 200 code itself, since the gateway's body has no
                    // Status field to test.
                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        var responseContent = await response.Content.ReadAsStringAsync();
                        // The body must be a JSON array whose first element has order_status. A
                        // non-array body, or a first element without that field, makes the dynamic
                        // access throw, and the catch returns 404.
                        dynamic getValue = JsonConvert.DeserializeObject<dynamic>(responseContent);
                        return (200, getValue[0]["order_status"].ToString());
                    }
                    
                    // A non-200 reply returns the request URL as the 400 payload rather than any
                    // response body.
                    return (400, url);
                }
                catch (Exception e)
                {
                    // LogException is called with no label, unlike the other gateway methods.
                    e.LogException();
                    return (404, (Application.Context.GetText(Resource.String.Lbl_TryAgainLater) + " " + e.Message));
                }
            }
            
            /// <summary>
            /// Gets a Cashfree order status through the app's PaymentUrl endpoint instead of
            /// calling the gateway directly. The gateway credentials and API version travel as form
            /// fields.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> CashFreeGetStatusAsyncV2(string appId, string secretKey, string orderId, string cashfreeMode)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 60938)));
                    

                    var baseUrl = cashfreeMode == "LIVE" ? InitializeWoWonder.CashFreeLiveUrlV2 : InitializeWoWonder.CashFreeSandboxUrlV2;
                    var url = baseUrl + orderId + "/orders";
                    
                    // The form names the operation "cashfree_status" with payment_type "cashfree"
                    // and passes the order id as cf_order_id.
                    var postData = new []
                    {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "cashfree_status"),
                        new KeyValuePair<string, string>("payment_type", "cashfree"),
                        new KeyValuePair<string, string>("cf_order_id", orderId),
                        new KeyValuePair<string, string>("x-api-version", "2022-09-01"),
                        new KeyValuePair<string, string>("x-client-id", appId),
                        new KeyValuePair<string, string>("x-client-secret", secretKey)
                    };
                    
                    var formContent = new FormUrlEncodedContent(postData);
                    // This post goes through ApiResponseParser.Client.PostAsync directly, without
                    // ExecuteWithRetry, so a single failed attempt ends the call.
                    var response = await ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.PaymentUrl + Current.AccessToken, formContent);
                    // As in CashFreeGetStatusAsync, success is HTTP 200 and the reply must be an
                    // array whose first element holds order_status. Any other shape throws into
                    // the catch.
                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        var responseContent = await response.Content.ReadAsStringAsync();
                        dynamic getValue = JsonConvert.DeserializeObject<dynamic>(responseContent);
                        return (200, getValue[0]["order_status"].ToString());
                    }
                    
                    // For non-200 replies the body is read by blocking on .Result and then parsed
                    // as an ErrorObject for the 400 payload.
                    var error = JsonConvert.DeserializeObject<ErrorObject>(response.Content.ReadAsStringAsync().Result);
                    return (400, error);
                }
                catch (Exception e)
                {
                    // A failure is logged without a label and reported as the localized try-again
                    // text followed by the exception message.
                    e.LogException();
                    return (404, (Application.Context.GetText(Resource.String.Lbl_TryAgainLater) + " " + e.Message));
                }
            }
            
            #endregion
        }
    }
}
