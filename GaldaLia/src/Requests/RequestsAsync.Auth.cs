/*
 * Sends login and account-creation requests as URL-encoded form posts and turns each JSON reply
 * into a status code paired with a typed object. Both public methods take the same path: they
 * check the license state and a stored setting, build a field list that includes the server key
 * and the timezone, post it through ExecuteWithRetry, read api_status, and deserialize the body
 * into a type chosen by that status. Replies that don't succeed are read as ErrorObject and passed
 * to ApiTraceLogger, with the fields filtered by WithoutCredentials. The caller must look at the
 * returned int to know which type respond holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GaldaLia.Classes.Auth;
using GaldaLia.Classes.Global;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Auth
        {
            /// <summary>
            /// Returns (200, AuthMessageObject) when the reply asks for email authentication and
            /// its Status is "200", or (200, AuthObject) for a plain successful login. Any other
            /// reply gives (400, ErrorObject), and any thrown exception gives (404, string).
            /// </summary>
            public static async Task<(int apiStatus, object respond)> PostAuthAsync(string phoneNumber, string userId, string password, string deviceId)
            {
                try
                {
                    // Both precondition checks throw inside the try, so a failed check reaches the
                    // caller as a 404 tuple, not as an exception.
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(AppResources.text_InitializeWoWonder_Exception);
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new Exception(AppResources.text_RequestsAsync_Exception);

                    // The same array is used again for the trace call, so the filtered copy holds
                    // the same values that were posted.
                    var fields = new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("phone_number", phoneNumber),
                        new KeyValuePair<string, string>("user_id", userId),
                        new KeyValuePair<string, string>("password", password),
                        new KeyValuePair<string, string>("device_id", deviceId),
                        new KeyValuePair<string, string>("timezone", AppTools.GetTimeZone()),
                    };
                    var formContent = new FormUrlEncodedContent(fields);

                    // ExecuteWithRetry receives the lambda and the number 4, and each call of the
                    // lambda posts the same formContent instance.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.AuthenticationWoWonderUrl, formContent), 4);
                    var responseData = await response.Content.ReadAsStringAsync();
                    // A body that isn't JSON makes JObject.Parse throw, which ends in the outer
                    // catch with a 404 result.
                    var data = JObject.Parse(responseData)["api_status"];
                    // A missing api_status becomes "400", which matches no case, so the reply goes
                    // down the error path.
                    switch (data?.ToString() ?? "400")
                    {
                        case "200":
                        {
                            // The license state is read again after the network call, so a state
                            // that is invalid at this point turns a successful reply into a 404.
                            if (!ApiTraceLogger.LicenseState.IsValid)
                                throw new Exception(AppResources.text_InitializeWoWonder_Exception);

                            string auth;
                            // If parsing fails here, the exception is logged and the reply is
                            // treated as having no email authentication, so the method goes on to
                            // the AuthObject branch instead of returning 404.
                            try
                            {
                                auth = JObject.Parse(responseData)["email_authentication"]?.ToString() ?? "";
                            }
                            catch (Exception e)
                            {
                                ApiTraceLogger.LogException(e);
                                auth = "";
                            }

                            // Example: "email_authentication": "1" selects AuthMessageObject,
                            // while "0" or a missing key selects AuthObject.
                            if (!string.IsNullOrEmpty(auth) && auth == "1")
                            {
                                var dataObject2 = JsonConvert.DeserializeObject<AuthMessageObject>(responseData);
                                // true when the login and password is correct 
                                if (dataObject2?.Status == "200") return (200, dataObject2);
                                // Leaving here skips the AuthObject attempt and goes straight to
                                // the error path.
                                break;
                            }

                            var dataObject = JsonConvert.DeserializeObject<AuthObject>(responseData);
                            // AuthObject.Status is compared as a number, while
                            // AuthMessageObject.Status is compared as a string.
                            if (dataObject?.Status == 200) return (200, dataObject);

                            break;
                        }
                    }

                    // Reached for every api_status other than "200", and for "200" replies whose
                    // deserialized Status doesn't match.
                    var code = JsonConvert.DeserializeObject<ErrorObject>(responseData);
                    // The trace receives the full response body together with the request fields,
                    // minus the credential keys.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(WithoutCredentials(fields), responseData);
                    return (400, code);
                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception);
                    return (404, "Error - " + exception.Message);
                }
            }

            /// <summary>
            /// Returns (200, CreatAccountObject) for api_status "200", (220, AuthMessageObject) for
            /// "300", (400, ErrorObject) for anything else, and (404, string) on any exception.
            /// Omitted names and invite are still posted as empty values.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> PostCreatNewUserAsync(string email, string userName, string password, string confirmPassword, string gender, string firstname = "", string lastname = "", string invite = "")
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(AppResources.text_InitializeWoWonder_Exception);
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new Exception(AppResources.text_RequestsAsync_Exception);

                    var fields = new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("first_name", firstname),
                        new KeyValuePair<string, string>("last_name", lastname),
                        new KeyValuePair<string, string>("email", email),
                        new KeyValuePair<string, string>("username", userName),
                        new KeyValuePair<string, string>("password", password),
                        new KeyValuePair<string, string>("confirm_password", confirmPassword),
                        new KeyValuePair<string, string>("gender", gender),
                        new KeyValuePair<string, string>("invite", invite),
                        new KeyValuePair<string, string>("timezone", AppTools.GetTimeZone()),
                    };
                    var formContent = new FormUrlEncodedContent(fields);

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.CreateNewAccountWoWonderUrl, formContent), 4);
                    var responseData = await response.Content.ReadAsStringAsync();
                    var data = JObject.Parse(responseData)["api_status"];
                    // A missing api_status becomes "", which matches no case.
                    switch (data?.ToString() ?? "")
                    {
                        case "200":
                        {
                            // No Status field on the object is checked here, so api_status alone
                            // decides success.
                            var dataObject = JsonConvert.DeserializeObject<CreatAccountObject>(responseData);
                            if (!ApiTraceLogger.LicenseState.IsValid)
                                throw new Exception(AppResources.text_InitializeWoWonder_Exception);

                            return (200, dataObject);
                        }
                        case "300":
                        {
                            var dataObject = JsonConvert.DeserializeObject<AuthMessageObject>(responseData);
                            if (!ApiTraceLogger.LicenseState.IsValid)
                                throw new Exception(AppResources.text_InitializeWoWonder_Exception);

                            // The server's 300 is reported to the caller as 220, so a caller must
                            // test for 220 to detect this branch.
                            return (220, dataObject);
                        }
                    }

                    var code = JsonConvert.DeserializeObject<ErrorObject>(responseData);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(WithoutCredentials(fields), responseData);
                    return (400, code);
                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception);
                    return (404, "Error - " + exception.Message);
                }
            }

            /// <summary>
            /// Builds a new form body without the keys "server_key", "s", "password" and
            /// "confirm_password", using exact, case-sensitive key matching. Example: the login
            /// fields leave phone_number, user_id, device_id and timezone.
            /// </summary>
            internal static FormUrlEncodedContent WithoutCredentials(IEnumerable<KeyValuePair<string, string>> fields)
            {
                return new FormUrlEncodedContent(fields.Where(f => f.Key != "server_key" && f.Key != "s" && f.Key != "password" && f.Key != "confirm_password"));
            }
        }
    }
}
