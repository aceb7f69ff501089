/*
 * Sends two kinds of order request: SendStripe posts caller-supplied fields to the order endpoint,
 * and CashFreeGetStatus queries a CashFree order status. Both require
 * ApiTraceLogger.LicenseState.IsLoggedIn and an access-token setting, and they throw inside the
 * try when either is missing, so the caller gets (404, "ExceptionError" plus the message). Replies
 * map to 200 with a typed object or to 400 with an error, and exceptions are logged with
 * ApiTraceLogger.LogException.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Payments;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Payments
        { 
            /// <returns>
            /// &#13;
            ///1. 200 (Success) with List MessageObject or ErrorObject content&#13;
            ///2. 400 (BadRequest) with API error MessageObject or ErrorObject content&#13;
            ///3. 404 (NotFound)  with string exception&#13;
            /// </returns>
            public static async Task<(int apiStatus, object respond)> SendStripe(string token, Dictionary<string, string> stripeObject)
            {
                // Used both as the expected MessageObject.Status and as the first tuple item on
                // success.
                const int apiStatus = 200;

                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new System.Exception(InitializeWoWonder.ApiUtilities.BinaryD("SessionClosed"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new System.Exception(InitializeWoWonder.ApiUtilities.BinaryD("Please_check_your_details"));

                    // The token parameter is sent under the "request_type" key, next to the access
                    // token.
                    var listsInfo = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("request_type", token),
                    };
                    // Every dictionary entry is appended after the two fixed fields. A key equal
                    // to "access_token" or "request_type" adds a second field with that name
                    // instead of replacing the first, and a null dictionary throws here and ends
                    // as 404.
                    listsInfo.AddRange(stripeObject.Select(item => new KeyValuePair<string, string>(item.Key, item.Value)));

                    var formContentBody = new FormUrlEncodedContent(listsInfo);

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.OrderUrl + Current.AccessToken, formContentBody), 4);
                    var json = await response.Content.ReadAsStringAsync();

                    var dataObject = JsonConvert.DeserializeObject<MessageObject>(json);

                    if (dataObject.Status == apiStatus)
                    {
                        // Session state is checked again after the reply arrives, so a logout
                        // during the request turns this success into 404.
                        if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                            throw new System.Exception(InitializeWoWonder.ApiUtilities.BinaryD("SessionClosed"));

                        return (apiStatus, dataObject);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(json);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContentBody, json, "PayProPackages");
                    return (400, error);
                }
                catch (System.Exception e)
                {
                    ApiTraceLogger.LogException(e, "PayProPackages", "(404 NotFound ExceptionError)", 487);
                    // No separator is inserted, so the exception message follows "ExceptionError"
                    // directly.
                    return (404, "ExceptionError" + e.Message);
                }
            }

            /// <summary>
            /// Only app_id, order_id and type are posted; this form carries no access token or
            /// server key, even though the token setting is required above.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> CashFreeGetStatus(string app_id, string order_id, string type, string mode)
            {
                const int apiStatus = 200;

                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new System.Exception(InitializeWoWonder.ApiUtilities.BinaryD("SessionClosed"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new System.Exception(InitializeWoWonder.ApiUtilities.BinaryD("Please_check_your_details"));

                    var listsInfo = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("app_id", app_id),
                        new KeyValuePair<string, string>("order_id", order_id),
                        new KeyValuePair<string, string>("type", type),
                    };

                    var formContentBody = new FormUrlEncodedContent(listsInfo);

                    // A mode of "bank_transfer" selects SandboxUrl plus
                    // GetAPI_BankTransfer_CashFree. Any other mode, including null, posts to
                    // GetAPI_Wallet_CashFree alone, and neither URL gets Current.AccessToken
                    // appended.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync( mode == "bank_transfer" ? InitializeWoWonder.ApiEndpoints.SandboxUrl + InitializeWoWonder.GetAPI_BankTransfer_CashFree : InitializeWoWonder.GetAPI_Wallet_CashFree , formContentBody), 4);
                    var json = await response.Content.ReadAsStringAsync();

                    var dataObject = JsonConvert.DeserializeObject<CashFreeGetStatusObject>(json);

                    // Success means the string "success" in Status; a null parse result or any
                    // other status returns (400, raw JSON string), with no ErrorObject and no call
                    // to ApiTraceLogger.
                    if (dataObject?.Status == "success")
                    {
                        if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                            throw new System.Exception(InitializeWoWonder.ApiUtilities.BinaryD("SessionClosed"));

                        return (apiStatus, dataObject);
                    }

                    return (400, json);
                }
                catch (System.Exception e)
                {
                    ApiTraceLogger.LogException(e, "CashFreeGetStatus", "(404 NotFound ExceptionError)", 543);
                    return (404, "ExceptionError" + e.Message);
                }
            }
 
        }
    }
}
