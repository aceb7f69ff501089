/*
 * Three account calls under Global, each guarded on LicenseState.IsLoggedIn and a stored token.
 * Each posts a URL-encoded form carrying the token as user_id to its own endpoint, through
 * ExecuteWithRetry with 4. The answer maps to a (respondCode, respond) pair: 200 with the typed
 * answer, 400 with an ErrorObject after tracing, or 404 for any exception. Each form is declared
 * with using var, so it is disposed only when the try block is left, after the awaited post and
 * trace have used it. The logged-in check is repeated after a 200 parse.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.User;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        #region Global

        public static partial class Global
        {
            // Block or unblock user
            public static async Task<(int respondCode, object respond)> BlockUserAccountAsync(bool isBlocked, string userId)
            {
                try
                {
                    // A false IsLoggedIn throws with a message passed through BinaryD. The catch
                    // below returns that message after the fixed connectivity text, so a login
                    // problem also surfaces as 404.
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Error, tablet only"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Please login first"));

                    // The flag goes into the form as the literal text "true" or "false".
                    var block = isBlocked ? "true" : "false";

                    using var content = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("recipient_id", userId),
                        new KeyValuePair<string, string>("block", block)
                    });

                    // The lambda captures content, and content stays undisposed until the try
                    // scope ends. It is therefore still usable for every invocation
                    // ExecuteWithRetry makes and for the trace afterwards.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.BlockUserUrl + Current.AccessToken, content), 4);
                    var result = await response.Content.ReadAsStringAsync();

                    var respond = JsonConvert.DeserializeObject<BlockUserObject>(result);
                    // BlockUserObject.Status is compared with an int literal here, while the next
                    // two methods compare with 200L; in each case only an exact 200 succeeds.
                    if (respond?.Status == 200)
                    {
                        if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                            throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Error, tablet only"));

                        return (200, respond);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(result);
                    // The trace is awaited inside the try, so an exception from tracing turns the
                    // 400 into a 404.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(content, result, "BlockUserAccountAsync");

                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "BlockUserAccountAsync", "RequestsAsync", 312);
                    // The payload prefixes the exception message with the same connectivity hint
                    // whatever the actual cause, including the guard throws above.
                    return (404, "Please check your internet connection and try again. " + e.Message);
                }
            }

            // Check the type of a url
            public static async Task<(int respondCode, object respond)> CheckTypeUrlAsync(string url)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Error, tablet only"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Please login first"));

                    var dataKeyValuePaired = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("user_id", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("url", url),
                    };

                    using var content = new FormUrlEncodedContent(dataKeyValuePaired);

                    // Posts the url unchanged to CheckUrlTypeUrl. A list of pairs feeds
                    // FormUrlEncodedContent the same way the array does in BlockUserAccountAsync.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.CheckUrlTypeUrl + Current.AccessToken, content), 4);
                    var result = await response.Content.ReadAsStringAsync();

                    var respond = JsonConvert.DeserializeObject<TypeUrlObject>(result);
                    // Success requires TypeUrlObject.Status to equal 200; a null parse fails the
                    // comparison and leads to 400.
                    if (respond?.Status == 200L)
                    {
                        if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                            throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Error, tablet only"));

                        return (200, respond);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(result);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(content, result, "CheckTypeUrlAsync");

                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "CheckTypeUrlAsync", "RequestsAsync", 2020);
                    return (404, "Please check your internet connection and try again. " + e.Message);
                }
            }

            /// <summary>
            /// Takes no input: the form carries only the token and type "create_new_code", and it
            /// is posted to the general ApiUrl rather than a dedicated endpoint.
            /// </summary>
            public static async Task<(int respondCode, object respond)> CreateInvitationCodeAsync()
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Error, tablet only"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Please login first"));

                    var dataKeyValuePaired = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("user_id", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "create_new_code"),
                    };

                    using var content = new FormUrlEncodedContent(dataKeyValuePaired);

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.ApiUrl + Current.AccessToken, content), 4);
                    var result = await response.Content.ReadAsStringAsync();

                    var respond = JsonConvert.DeserializeObject<CreateInvitationCodeObject>(result);
                    // Success returns the parsed CreateInvitationCodeObject only after the
                    // logged-in recheck passes; otherwise the flow matches the two methods above.
                    if (respond?.Status == 200L)
                    {
                        if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                            throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Error, tablet only"));

                        return (200, respond);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(result);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(content, result, "CreateInvitationCodeAsync");

                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "CreateInvitationCodeAsync", "RequestsAsync", 1580);
                    return (404, "Please check your internet connection and try again. " + e.Message);
                }
            }
        }

        #endregion
    }
}
