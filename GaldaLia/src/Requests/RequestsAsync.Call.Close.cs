/*
 * Two requests that post to CallTypeUrl to end a call, one keyed by recipient and one by call id
 * and kind. Both run the license and token-setting checks, send a retried post, then classify the
 * body by its debug_data field rather than by api_status. The outcome is (200, "") only when
 * debug_data equals "no_table", (400, ErrorObject) for any other non-empty body, and (404, text)
 * for an empty body. Anything thrown ends as (404, "Error - " + message).
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GaldaLia.Classes.Call;
using GaldaLia.Classes.Global;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Call
        {
            /// <summary>
            /// Sends call_type "make" together with the recipient id; no call id is included in
            /// this form.
            /// </summary>
            public static async Task<(int respondCode, object respond)> Close_Call_Agora(string recipientId)
            {
                try
                {
                    // These throws are caught below, so a failed guard returns (404, "Error - " +
                    // message).
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("app_need_internet"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("security_token_problem"));

                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "call_type"),
                        new KeyValuePair<string, string>("call_type", "make"),
                        new KeyValuePair<string, string>("recipient_id", recipientId),
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.CallTypeUrl + Current.AccessToken, formContent), 4);

                    string responseData = await response.Content.ReadAsStringAsync();
                    if (!string.IsNullOrEmpty(responseData))
                    {
                        // debug_data is read as text with "" as the default, so a missing field
                        // never matches "no_table" and takes the 400 path; a body that is not a
                        // JSON object makes JObject.Parse throw into the catch.
                        var debugData = JObject.Parse(responseData)["debug_data"]?.ToString() ?? "";
                        // Only this exact string counts as success; a body reporting api_status
                        // 200 without it still returns 400.
                        if (debugData == "no_table")
                        {
                            return (200, "");
                        }

                        var errorObject = JsonConvert.DeserializeObject<ErrorObject>(responseData);
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, responseData, "Start_Videos_Call");
                        return (400, errorObject);
                    }

                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, responseData, "Start_Videos_Call");
                    // The empty body is appended to the message, so the returned text ends right
                    // after "null".
                    return (404, "Error - responseData == null" + responseData);
                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception, "Start_Videos_Call", "get_answer_video_call", 728);
                    return (404, "Error - " + exception.Message);
                }
            }

            /// <summary>
            /// Sends call_type "close" with the call id; call_kind is "audio" for TypeCall.Audio
            /// and "video" for every other value.
            /// </summary>
            public static async Task<(int respondCode, object respond)> Close_Call_Twilio(string callId, TypeCall typeCall)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("app_need_internet"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("security_token_problem"));

                    var formFields = new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "call_type"),
                        new KeyValuePair<string, string>("call_type", "close"),
                        new KeyValuePair<string, string>("call_id", callId),
                        new KeyValuePair<string, string>("call_kind", typeCall == TypeCall.Audio ? "audio" : "video"),
                    };
                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(formFields);

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.CallTypeUrl + Current.AccessToken, formContent), 4);

                    string responseData = await response.Content.ReadAsStringAsync();
                    if (!string.IsNullOrEmpty(responseData))
                    {
                        // Same classification as the recipient-based close: only debug_data
                        // "no_table" is success, and a missing field falls to 400.
                        var debugData = JObject.Parse(responseData)["debug_data"]?.ToString() ?? "";
                        if (debugData == "no_table")
                        {
                            return (200, "");
                        }

                        var errorObject = JsonConvert.DeserializeObject<ErrorObject>(responseData);
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, responseData, "Close_Call_Twilio");
                        return (400, errorObject);
                    }

                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, responseData, "Close_Call_Twilio");
                    return (404, "Error - responseData == null" + responseData);
                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception, "Close_Call_Twilio", "close_call_twilio", 446);
                    return (404, "Error - " + exception.Message);
                }
            }
        }
    }
}
