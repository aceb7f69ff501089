/*
 * Two payment calls that each return a (code, payload) tuple: 200 with a parsed object on success,
 * 400 with the response body or an error object, and 404 with a "Try again: " message whenever
 * anything throws. CashFreeGetOrderInfo asks the gateway directly for an order, sending the
 * caller's client id and secret as headers, and counts only an order status of "PAID" as success.
 * AuthorCreateOrder posts a form to the app's own payment endpoint through the shared retrying
 * client, and judges success by the Status field in the reply body. Before any network work, both
 * check ApiTraceLogger.LicenseState and the stored access-token setting, and they throw if either
 * check fails.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Payments;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Payments
        {
            //========================= Cash Payment ========================
            public static async Task<(int respondCode, object respond)> CashFreeGetOrderInfo(string environment, string orderid, string appId, string secretid)
            {
                // Every exception ends up in the catch below and comes back as a 404 tuple, so
                // callers never see an exception. This covers the two guard checks, network errors
                // and malformed JSON.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("PBQ6HDdl2Cw/VR8FUl5YANWq8YD08hUwadfXngysYDGG55lyFQ+5gI+P5tLu9hJr"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("3UGBCb5KE/ujo4GOUeAFyQ=="));

                    // A new client with a JSON Accept header and a five-minute timeout is built
                    // for this call alone. It is not ApiResponseParser.Client, so no retry wrapper
                    // applies to this request.
                    HttpClient client = new HttpClient();
                    client.DefaultRequestHeaders.TryAddWithoutValidation("Accept","application/json");
                    client.Timeout = TimeSpan.FromMinutes(5);

                    // The switch is case-sensitive. Only "TEST" selects the sandbox; "PRODUCTION"
                    // and every other value, including "test" or null, fall through to the
                    // production URL. The order id is appended after a "/".
                    var url = environment switch
                    {
                        "TEST" => InitializeWoWonder.ApiEndpoints.SandboxUrl + "/" + orderid,
                        "PRODUCTION" => InitializeWoWonder.ApiEndpoints.ProductionUrl + "/" + orderid,
                        _ => InitializeWoWonder.ApiEndpoints.ProductionUrl + "/" + orderid
                    };

                    var request = new HttpRequestMessage()
                    {
                        Method = HttpMethod.Get,
                        RequestUri = new Uri(url),
                    };

                    // The gateway is authenticated by these three headers rather than by the app's
                    // access token. appId and secretid are passed on unchanged.
                    request.Headers.Add("x-client-id", appId);
                    request.Headers.Add("x-client-secret", secretid);
                    request.Headers.Add("x-api-version", "2022-01-01");

                    // The HTTP status code is never checked, so an error reply is still read and
                    // parsed as an order below.
                    var response = await client.SendAsync(request);
                    var respond = await response.Content.ReadAsStringAsync();

                    // An empty body deserializes to null, which the null-conditional check below
                    // treats as not paid. Malformed JSON throws and ends in the catch.
                    var info = JsonConvert.DeserializeObject<CashFreeGetInfoOrderObject>(respond);

                    // Only the exact string "PAID" counts as success. Any other status returns 400
                    // with the raw JSON string, not the parsed object, so the caller must check
                    // the code before casting the payload.
                    if (info?.OrderStatus == "PAID")
                    {
                        // The license is checked again after the network round trip. If the state
                        // changed while waiting, the result becomes a 404 even though the order
                        // was paid.
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("PBQ6HDdl2Cw/VR8FUl5YANWq8YD08hUwadfXngysYDGG55lyFQ+5gI+P5tLu9hJr"));
                        // On success the payload is the typed CashFreeGetInfoOrderObject.
                        return (200, info);
                    }
                    return (400, respond);
                }
                catch (Exception e)
                {
                    // The exception is logged under the method and class names, along with the
                    // number passed as is, before the caller gets the message text.
                    ApiTraceLogger.LogException(e, nameof(CashFreeGetOrderInfo), nameof(RequestsAsync), 605);
                    return (404, "Try again: " + e.Message);
                }
            }

            public static async Task<(int respondCode, object respond)> AuthorCreateOrder(string requestToken)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("sHG2rDy7gbz+ds8QxGDI4g=="));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("2weJWaEqT6A+4Z+yqqJaMQ=="));

                    // The form marks the outcome as "success" with payment type "flutterwave" and
                    // includes the caller's request token. The access token is read with GetToken,
                    // not with the GetSetting call used in the guard above.
                    var parameters = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "success"),
                        new KeyValuePair<string, string>("payment_type", "flutterwave"),
                        new KeyValuePair<string, string>("request_token", requestToken)
                    });

                    // The target URL is PaymentApiUrl with Current.AccessToken appended.
                    // ExecuteWithRetry receives a lambda and the number 4, and the same form
                    // content instance is passed to every PostAsync the lambda makes.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.PaymentApiUrl + Current.AccessToken, parameters), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    // Success is taken from the Status field in the body, not from the HTTP
                    // status. A null deserialization result makes data.Status throw, which the
                    // catch turns into 404.
                    var data = JsonConvert.DeserializeObject<MessageObject>(respond);
                    if (data.Status == 200)
                        return (200, data);

                    // The same body is parsed again as an ErrorObject. The sent form and the reply
                    // are handed to the trace logger before 400 is returned.
                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(parameters, respond, nameof(AuthorCreateOrder));
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, nameof(AuthorCreateOrder), nameof(RequestsAsync), 1097);
                    return (404, "Try again: " + e.Message);
                }
            }
        }
    }
}
