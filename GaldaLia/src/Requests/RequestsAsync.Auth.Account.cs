/*
 * Account-level requests that end or check a session: revoking the session token, deleting the
 * user, and asking whether a user is active. Each method checks the license state and the stored
 * access-token setting, posts an app_id form through ApiResponseParser.ExecuteWithRetry, and reads
 * the reply as a MessageObject. On Status 200 the first two methods call ClearAccessToken, while
 * IsActiveUserAsync leaves the session untouched. Non-200 replies yield (400, ErrorObject) after
 * the form and body are traced, and any exception yields (404, message).
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using InitializeBriteRio = GaldaLia.InitializeWoWonder;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Auth
        {
            //========================= DeleteToken =========================
            //Delete the access token of this session
            public static async Task<(int apiStatus, object respond)> DeleteTokenAsync(string endpoint)
            {
                try
                {
                    // Both guards throw inside the try, so they surface from the catch as (404,
                    // prefixed message) rather than as exceptions to the caller.
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 61505)));
                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 61901)));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("app_id", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                    });

                    // The caller supplies the endpoint path, which is appended to ApiRoot with no
                    // access token in the URL, unlike DeleteUserAsync; the token travels only as
                    // the app_id form field.
                    var respond = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.ApiRoot + endpoint, formContent), 4);
                    var respondText = await respond.Content.ReadAsStringAsync();

                    var message = JsonConvert.DeserializeObject<MessageObject>(respondText);
                    // message?.Status is null when the body deserializes to null, and null == 200
                    // is false in C#, so a JSON null body takes the error path instead of
                    // throwing.
                    if (message?.Status == 200)
                    {
                        // The stored token is cleared only after a confirmed 200, so a refused
                        // revocation leaves the local session as it was.
                        InitializeBriteRio.ApiUtilities.ClearAccessToken();
                        return (200, message);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(respondText);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respondText, ResourceStringDecoder.DecodeString("", 60096));
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 60096), ResourceStringDecoder.DecodeString("", 62677), 186);
                    return (404, ResourceStringDecoder.DecodeString("", 60309) + e.Message);
                }
            }

            //========================= DeleteUser =========================
            //Delete the user account
            public static async Task<(int apiStatus, object respond)> DeleteUserAsync(string value)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 57390)));
                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 62405)));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("app_id", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 58942), value),
                    });

                    // The account is identified by value, sent under a decoded key, and the
                    // session token is appended to DeleteUserUrl.
                    var respond = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.DeleteUserUrl + Current.AccessToken, formContent), 4);
                    var respondText = await respond.Content.ReadAsStringAsync();

                    var message = JsonConvert.DeserializeObject<MessageObject>(respondText);
                    if (message?.Status == 200)
                    {
                        // The license is checked again after the server has already confirmed
                        // deletion; if it now fails, the throw skips ClearAccessToken and the
                        // caller receives 404 even though the server reported success.
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 57390)));

                        InitializeBriteRio.ApiUtilities.ClearAccessToken();
                        return (200, message);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(respondText);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respondText, ResourceStringDecoder.DecodeString("", 63304));
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 63304), ResourceStringDecoder.DecodeString("", 58654), 505);
                    // Unlike the other methods in this class, the 404 payload here is the bare
                    // exception message with no decoded prefix.
                    return (404, e.Message);
                }
            }

            //========================= IsActiveUser =========================
            //Check whether the user is active
            public static async Task<(int apiStatus, object respond)> IsActiveUserAsync(string value)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 60161)));
                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 60675)));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("app_id", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 58203), value),
                    });

                    // IsActiveUserUrl is used as-is with no token appended; the user is identified
                    // by value under a decoded key.
                    var respond = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.IsActiveUserUrl, formContent), 4);
                    var respondText = await respond.Content.ReadAsStringAsync();

                    var message = JsonConvert.DeserializeObject<MessageObject>(respondText);
                    if (message?.Status == 200)
                    {
                        // A license failure at this point turns a server 200 into a 404 through
                        // the catch block.
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 60161)));

                        return (200, message);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(respondText);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respondText, ResourceStringDecoder.DecodeString("", 59396));
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 59396), ResourceStringDecoder.DecodeString("", 57871), 458);
                    return (404, ResourceStringDecoder.DecodeString("", 59572) + e.Message);
                }
            }
        }
    }
}
