/*
 * Posts purchase and payment-setup requests to the server as form-encoded bodies, each in the same
 * sequence: license and token checks, a POST through ExecuteWithRetry, then deserialization into a
 * result type when Status is 200. On any other status the body is read as ErrorObject and logged
 * together with the form. Several field names and values (type, typePurchased, typePayments, get)
 * come from the statically imported InitializeWoWonder. Each method returns (200, data), (400,
 * ErrorObject) or (404, string) after an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Payments;
using static GaldaLia.InitializeWoWonder;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Payments 
        {
            /// <summary>
            /// Sends a product id and transaction id to the FollowG endpoint; unlike the two setup
            /// methods, it does not check the license again after a 200.
            /// </summary>
            public static async Task<(int respondCode, object respond)> PurchasedAsync(string productId, string txtId)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(ApiUtilities.BinaryD("373F42363C4209241404450C200F07271B04152B01123217182B02"));

                    if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(ApiUtilities.BinaryD("373F42363C4209282300413D043B03040623052208"));

                    // In the second pair, both the key and the value are imported members rather
                    // than literals.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(type, typePurchased),
                        new KeyValuePair<string, string>("product_id", productId),
                        new KeyValuePair<string, string>("txt_id", txtId)
                    });
                    
                    //Send Request to json
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.FollowG + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    var data = JsonConvert.DeserializeObject<MessageObject>(respond);

                    // A null deserialization result throws here, because no null-conditional is
                    // used, and ends in the catch as 404.
                    if (data.Status == 200)
                        return (200, data);

                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "RequestsAsync.Payments.PurchasedAsync");

                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "RequestsAsync.Payments.PurchasedAsync");
                    // The returned text is the literal prefix as written, followed by the
                    // exception message.
                    return (404, "373F42363C420227150D0D451D2B1721260848" + e.Message);
                }
            }

            /// <summary>
            /// Asks the server to set up a payment for the given method at PaymentOneUrl; a
            /// successful result is returned as InitializePaymentObject.
            /// </summary>
            public static async Task<(int respondCode, object respond)> InitializePaymentAsync(string paymentMethod)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(ApiUtilities.BinaryD("373F42363C4209241404450C07010C0B2C23002B03021F"));

                    if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(ApiUtilities.BinaryD("373F42363C4209282300413D043B03040623052208"));

                    // typePayments appears twice: as the value of the type field and as the key of
                    // the next field, whose value is get.
                    var list = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("access_token", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(type, typePayments),
                        new KeyValuePair<string, string>(typePayments, get),
                        new KeyValuePair<string, string>("payment_method", paymentMethod)
                    };

                    var formContent = new FormUrlEncodedContent(list);

                    //Send Request to json
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.PaymentOneUrl + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    var data = JsonConvert.DeserializeObject<InitializePaymentObject>(respond);

                    // A null result, for example from an empty body, skips this branch and is
                    // handled as an error.
                    if (data?.Status == 200)
                    {
                        // A second license check after success means a 200 reply can still end as
                        // 404.
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(ApiUtilities.BinaryD("373F42363C4209241404450C07010C0B2C23002B03021F"));

                        return (200, data);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "RequestsAsync.Payments.InitializePaymentAsync");

                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "RequestsAsync.Payments.InitializePaymentAsync");
                    return (404, "373F42363C420227150D0D451D2B1721260848" + e.Message);
                }
            }

            /// <summary>
            /// This overload posts to PaymentTwoUrl, sends paymentMethod under the key "subscribe",
            /// and adds the caller's fields to the form.
            /// </summary>
            public static async Task<(int respondCode, object respond)> InitializePaymentAsync(string paymentMethod, Dictionary<string, string> data)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(ApiUtilities.BinaryD("373F42363C4209241404450C07010C0B2C23002B03021F"));

                    if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(ApiUtilities.BinaryD("373F42363C4209282300413D043B03040623052208"));

                    var list = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("access_token", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(type, typePayments),
                        new KeyValuePair<string, string>("subscribe", paymentMethod)
                    };

                    // A null data dictionary makes Select throw, which ends as 404; its entries
                    // follow the fixed fields, and duplicate keys are sent twice.
                    list.AddRange(data.Select(valuePair => new KeyValuePair<string, string>(valuePair.Key, valuePair.Value)));

                    var formContent = new FormUrlEncodedContent(list);

                    //Send Request to json
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.PaymentTwoUrl + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    var respondData = JsonConvert.DeserializeObject<InitializePaymentObject>(respond);

                    if (respondData?.Status == 200)
                    {
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(ApiUtilities.BinaryD("373F42363C4209241404450C07010C0B2C23002B03021F"));

                        return (200, respondData);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    // The log tag matches the one used by the single-argument overload, so log
                    // entries from the two overloads share one name.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "RequestsAsync.Payments.InitializePaymentAsync");

                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "RequestsAsync.Payments.InitializePaymentAsync");
                    return (404, "373F42363C420227150D0D451D2B1721260848" + e.Message);
                }
            }
        }
    }
}
