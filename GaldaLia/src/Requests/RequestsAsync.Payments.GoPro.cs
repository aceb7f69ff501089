/*
 * Sends payment requests to the app's server as form-encoded POSTs and returns each reply as a
 * status code paired with a result object. Each method first checks the license state and that a
 * stored access token exists. It then sends the form through ApiResponseParser.ExecuteWithRetry
 * and reads the body as a success type when its Status is 200. Otherwise it reads the body as
 * ErrorObject and reports it to ApiTraceLogger together with the sent form. CashFree_Section adds
 * a second stage: after the server returns order details, it creates an order at a CashFree
 * endpoint chosen by mode. Any exception is logged and returned as 404 with its message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using Polly;
using GaldaLia.Classes.Call;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Message;
using GaldaLia.Classes.Page;
using GaldaLia.Classes.Product;
using GaldaLia.Classes.User;
using GaldaLia.Classes.Payments;
using Object = Java.Lang.Object;
using Client = GaldaLia.Current;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        //========================= Payments ========================= 
        public static partial class Payments
        {
            /// <summary>
            /// Returns (200, MessageObject) when the server reports status 200, (400, ErrorObject)
            /// for any other status, and (404, string) when anything throws, so callers must check
            /// the code before casting respond.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> Go_Pro(string type, string amount)
            {
                try
                {
                    // This runs before any network work, so an invalid license goes straight to
                    // the catch block and comes back as 404.
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ErrorExceptions.ErrorException));

                    // The check reads the token with GetSetting, while the form below reads it
                    // with GetToken under the same key; an empty setting aborts here.
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ErrorExceptions.AccessTokenEmptyException));
                     
                    // The field "s" carries the session code from Current, and payment_type is
                    // fixed, so only type and amount vary per call.
                    var dictionary = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("s", Client.SessionCode),
                        new KeyValuePair<string, string>("payment_type", "go_pro"),
                        new KeyValuePair<string, string>("type", type),
                        new KeyValuePair<string, string>("amount", amount)
                    };
                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(dictionary);

                    // ExecuteWithRetry receives a lambda so each attempt issues a fresh PostAsync;
                    // the same formContent object is captured by every attempt, and 4 is passed as
                    // its second argument as in every request here.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.ApiBaseUrl + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();

                    // An empty body deserializes to null, and reading Status on it then throws,
                    // which the catch turns into 404.
                    var objectResult = JsonConvert.DeserializeObject<MessageObject>(respond);
                    if (objectResult.Status == 200)
                    {
                        // The license is checked again after a successful reply, so a 200 from the
                        // server still becomes 404 if the state is invalid by then.
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ErrorExceptions.ErrorException));
                        return (200, objectResult);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    // The posted form and the raw reply are handed to the trace logger, tagged
                    // with the method name, before the 400 is returned.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, nameof(Go_Pro));
                    return (400, error);
                }
                catch (Exception e)
                {
                    // This catch handles license, token, network and parsing failures alike, and
                    // all of them produce the same 404 code.
                    ApiTraceLogger.LogException(e, nameof(Go_Pro), nameof(Payments), 1241);
                    return (404, "Exception: " + e.Message);
                }
            }

            /// <summary>
            /// First asks the server for order details, then creates a CashFree order from them;
            /// 200 is returned only when that order comes back ACTIVE, with the order attached to
            /// the server's CashFreeObject.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> CashFree_Section(string orderId, string hash, Dictionary<string, string> keyValues, string currency, string id, string mode)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ErrorExceptions.ErrorException));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ErrorExceptions.AccessTokenEmptyException));

                    // An empty or null orderId aborts before any request, and the caller gets
                    // (404, "Exception: Null order ID").
                    if (string.IsNullOrEmpty(orderId))
                        throw new Exception("Null order ID");

                    var dictionary = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("s", Client.SessionCode),
                        new KeyValuePair<string, string>("hash", hash)
                    };

                    // Caller entries follow the fixed fields in enumeration order; a key that
                    // repeats access_token, s or hash is sent as a second field of that name,
                    // because the list allows duplicates.
                    foreach (var item in keyValues)
                    {
                        dictionary.Add(new KeyValuePair<string, string>(item.Key, item.Value));
                    }

                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(dictionary);

                    // This request goes to OrderUrl with no access token appended to the URL,
                    // unlike Go_Pro.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.OrderUrl, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();

                    var objectResult = JsonConvert.DeserializeObject<CashFreeObject>(respond);
                    // The null-conditional sends a null deserialization result to the error branch
                    // instead of throwing.
                    if (objectResult?.Status == 200)
                    {
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ErrorExceptions.ErrorException));

                        // appId is later sent as the x-api-version header; the other values feed
                        // the CashFree order body.
                        var appId = objectResult.AppId;
                        var orderIdCashFree = objectResult.OrderId;
                        var orderAmount = objectResult.OrderAmount;
                        var customerName = objectResult.CustomerName;
                        var customerEmail = objectResult.CustomerEmail;
                        var customerPhone = objectResult.CustomerPhone;
                        var returnUrl = objectResult.ReturnUrl;
                        var notifyUrl = objectResult.NotifyUrl;
                        var signature = objectResult.Signature;

                        // Last takes the text after the final "?"; for "a/b?x=1" newHash is "x=1",
                        // and a URL with no "?" yields the whole URL. A null ReturnUrl throws here
                        // and ends as 404.
                        var split = objectResult.ReturnUrl.Split("?", StringSplitOptions.None);
                        var newHash = split?.Last();

                        // The second stage uses its own client with a five-minute timeout and is
                        // sent once, without the retry wrapper.
                        var client = new HttpClient();
                        client.DefaultRequestHeaders.TryAddWithoutValidation("Accept", "application/json");
                        client.Timeout = TimeSpan.FromMinutes(5);

                        // Order and customer fields come from the server's reply, while currency
                        // and customer id come from the caller; the return URL is a fixed value.
                        InitOrderCashFreeObject orderCashFree = new InitOrderCashFreeObject
                        {
                            OrderId = orderIdCashFree,
                            OrderAmount = orderAmount,
                            OrderCurrency = currency,
                            CustomerDetails = new CustomerDetailsObject
                            {
                                CustomerId = id,
                                CustomerName = customerName,
                                CustomerEmail = customerEmail,
                                CustomerPhone = customerPhone
                            },
                            OrderMeta = new CashFreeMetaObject
                            {
                                NotifyUrl = notifyUrl,
                                ReturnUrl = "https://dashboard.example/",
                            },
                            OrderNote = "",
                        };

                        var url = "";
                        // The comparison is case-sensitive: "Live" and any unmatched value,
                        // including null, select ProductionUrl, and only the exact "Sandbox"
                        // selects SandboxUrl.
                        switch (mode)
                        {
                            case "Live":
                                url = InitializeWoWonder.ApiEndpoints.ProductionUrl + "orders";
                                break;
                            case "Sandbox":
                                url = InitializeWoWonder.ApiEndpoints.SandboxUrl + "orders";
                                break;
                            default:
                                url = InitializeWoWonder.ApiEndpoints.ProductionUrl + "orders";
                                break;
                        }

                        var request = new HttpRequestMessage
                        {
                            Method = HttpMethod.Post,
                            RequestUri = new Uri(url),
                            Content = new StringContent(JsonConvert.SerializeObject(orderCashFree), Encoding.UTF8, "application/json")
                        };
                        request.Content.Headers.Add("x-api-version", appId);
                        request.Content.Headers.Add("x-client-secret", orderId);
                        request.Headers.Add("Authorization", "Bearer ");

                        var response2 = await client.SendAsync(request);
                        var json = await response2.Content.ReadAsStringAsync();
                        var order = JsonConvert.DeserializeObject<CashFreeOrderLinkObject>(json);
                        // Any other status, or an unparsable body, falls through to the 400 below.
                        if (order?.OrderStatus == "ACTIVE")
                        {
                            // The ReturnUrl suffix replaces Hash so the caller receives it
                            // together with the CashFree order.
                            objectResult.Hash = newHash;
                            objectResult.OrderLinkObject = order;
                            return (200, objectResult);
                        }

                        // Here the raw CashFree JSON string is returned rather than an
                        // ErrorObject, and nothing is sent to the trace logger.
                        return (400, json);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, nameof(CashFree_Section));
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, nameof(CashFree_Section), nameof(Payments), 438);
                    return (404, "Exception: " + e.Message);
                }
            }
        }
    }
}
