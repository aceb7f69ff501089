/*
 * Handles two Stripe steps: it creates a payment intent directly against the Stripe endpoint using
 * a caller-supplied secret key, and it reports a payment to the app's own API.
 * CreatePaymentIntentAsync uses its own HttpClient with a bearer header and judges success by a
 * non-empty ClientSecret in the reply. Insert_Stripe_PaymentAsync goes through the shared
 * ApiResponseParser.Client and judges success by MessageObject.Status being 200. Both start with
 * the license and access-token checks, and both turn any exception into (404, "Error: " plus its
 * message) after logging it.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Authentication;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Payments;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Payments
        {
            /// <summary>
            /// secretKey becomes the bearer credential; amount and paymentMethodType are
            /// URL-escaped into the body, so a value such as "a&amp;b" is sent as "a%26b" and
            /// cannot add a field of its own.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> CreatePaymentIntentAsync(string secretKey, string amount, string paymentMethodType)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 59233)));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 60307)));

                    // A fresh client is built on each call, with TLS 1.2 or 1.3 allowed and a
                    // five-minute timeout; it is not ApiResponseParser.Client, and no
                    // ExecuteWithRetry wraps this request.
                    var client = new HttpClient(new HttpClientHandler
                    {
                        SslProtocols = SslProtocols.Tls12 | SslProtocols.Tls13,
                    });
                    client.DefaultRequestHeaders.Add("Authorization", "Bearer " + secretKey);
                    client.DefaultRequestHeaders.TryAddWithoutValidation("Cache-Control", "application/x-www-form-urlencoded");
                    client.Timeout = TimeSpan.FromMinutes(5);

                    // The body is joined by hand as key=value pairs separated by '&'; currency is
                    // always "USD", whatever the caller intends.
                    var keyValueContent = new List<string>
                    {
                        "amount=" + Uri.EscapeDataString(amount),
                        "payment_method_type=" + Uri.EscapeDataString(paymentMethodType),
                        "currency=" + Uri.EscapeDataString("USD")
                    };

                    HttpRequestMessage message = new HttpRequestMessage
                    {
                        Method = HttpMethod.Post,
                        RequestUri = new Uri(InitializeWoWonder.ApiEndpoints.API_Stripe_Secret_Key),
                        Content = new StringContent(string.Join("&", keyValueContent), MediaTypeHeaderValue.Parse("application/x-www-form-urlencoded"))
                    };

                    // This replaces the content type set by the StringContent constructor with a
                    // new header of the same media type.
                    message.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                    HttpResponseMessage response = await client.SendAsync(message);
                    string respond = await response.Content.ReadAsStringAsync();
                    var respondStripeObject = JsonConvert.DeserializeObject<StripeCreatePaymentObject>(respond);
                    // Success depends only on a non-empty ClientSecret, not on the HTTP status; a
                    // null deserialization result falls through to the else branch and returns
                    // (400, null).
                    if (!string.IsNullOrEmpty(respondStripeObject?.ClientSecret))
                    {
                        return (200, respondStripeObject);
                    }
                    else
                    {
                        // On failure only the Error member of the parsed reply is returned, not
                        // the whole object.
                        return (400, respondStripeObject?.Error);
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 59601), ResourceStringDecoder.DecodeString("", 62177), 824);
                    return (404, "Error: " + e.Message);
                }
            }

            /// <summary>
            /// token, amount, payment, currency and paymentType are sent as form fields whose names
            /// come from ResourceStringDecoder, and one extra fixed field is added; the access
            /// token goes under "s_hash".
            /// </summary>
            public static async Task<(int apiStatus, object respond)> Insert_Stripe_PaymentAsync(string token, string amount, string payment, string currency, string paymentType)
            {
                // The form starts as null and is assigned once the field list is built.
                FormUrlEncodedContent formContent = null;
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 60654)));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 61164)));

                    var myContent = new List<KeyValuePair<string, string>>
                    {
                        new ("s_hash", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new (ResourceStringDecoder.DecodeString("", 60619), ResourceStringDecoder.DecodeString("", 57384)),
                        new (ResourceStringDecoder.DecodeString("", 63179), token),
                        new (ResourceStringDecoder.DecodeString("", 63258), amount),
                        new (ResourceStringDecoder.DecodeString("", 60326), payment),
                        new (ResourceStringDecoder.DecodeString("", 58328), currency),
                        new (ResourceStringDecoder.DecodeString("", 63233), paymentType),
                    };

                    // send Http Post request

                    formContent = new FormUrlEncodedContent(myContent);
                    // The lambda posts to API_Set_Stripe_Payment with Current.AccessToken appended
                    // and is run through ExecuteWithRetry with 4 as its second argument.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.API_Set_Stripe_Payment + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    var respondObject = JsonConvert.DeserializeObject<MessageObject>(respond);
                    if (respondObject.Status == 200)
                    {
                        // Wrapping the tuple in Task.FromResult and awaiting it yields the same
                        // value as returning the tuple directly.
                        return await Task.FromResult((200, respondObject)).ConfigureAwait(false);
                    }
                    else
                    {
                        // On a non-200 status the body is read again as ErrorObject, and the form
                        // and raw reply go to ApiTraceLogger before the 400 result.
                        var error = JsonConvert.DeserializeObject<ErrorObject>(respond);

                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, ResourceStringDecoder.DecodeString("", 59302));
                        return await Task.FromResult((400, error)).ConfigureAwait(false);
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 59302), ResourceStringDecoder.DecodeString("", 58306), 1196);
                    return await Task.FromResult((404, "Error: " + e.Message)).ConfigureAwait(false);
                }
            }
        }
    }
}
