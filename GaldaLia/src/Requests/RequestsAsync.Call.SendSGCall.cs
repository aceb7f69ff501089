/*
 * Two requests that announce a call room to the server. SendSGCalls posts action start_calls to
 * SendCallsUrl, and SendSGCall posts action start_call with an audio or video type to SendCallUrl.
 * Both check the license state and the stored token setting, post through the retrying client with
 * the session token appended to the URL, and judge the reply by its api_status field alone. On
 * success the payload is an empty string; other bodies give (400, ErrorObject), while an empty
 * body or any exception gives (404, text).
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using GaldaLia.Classes.Call;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Message;
using GaldaLia.Classes.Posts;
using GaldaLia.Classes.Product;
using Newtonsoft.Json;
using InitializeBriteRio = GaldaLia.InitializeWoWonder;
using Newtonsoft.Json.Linq;
using Console = System.Console;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Call
        {
            /// <summary>
            /// generatedCode is sent unchanged as room_id alongside the stored token.
            /// </summary>
            public static async Task<(int respondCode, object respond)> SendSGCalls(string generatedCode)
            {
                try
                {
                    // Thrown inside the try, so a failed guard comes back as (404, "Error in try
                    // => " + message).
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD("Global.CConstant.ServerAnswers"));

                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD("Tabs index false or Null Or Empty"));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", InitializeBriteRio.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("action", "start_calls"),
                        new KeyValuePair<string, string>("start_calls", "send"),
                        new KeyValuePair<string, string>("room_id", generatedCode),
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.SendCallsUrl + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();

                    // An empty body is traced and returned as 404 before JObject.Parse, which
                    // would otherwise throw on empty input.
                    if (string.IsNullOrEmpty(respond))
                    {
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "SendSGCalls");

                        return (404, "Error in respond: " + respond);
                    }

                    var json = JObject.Parse(respond);

                    // api_status is compared as text, so both a numeric 200 and a string "200"
                    // match; a missing field becomes "" and falls to the error path.
                    if ((json["api_status"]?.ToString() ?? "") == "200")
                    {
                        return (200, "");
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "SendSGCalls");

                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "SendSGCalls", "RequestsAsync.cs", 682);

                    return (404, "Error in try => " + e.Message);
                }
            }

            /// <summary>
            /// Same flow as SendSGCalls; TypeCall.Audio sends "audio_call" and every other value
            /// sends "video_call".
            /// </summary>
            public static async Task<(int respondCode, object respond)> SendSGCall(string generatedCode, TypeCall typeCall)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD("Global.CConstant.ServerAnswers"));

                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD("Tabs index false or Null Or Empty"));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", InitializeBriteRio.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("action", "start_call"),
                        new KeyValuePair<string, string>("start_call", "send"),
                        new KeyValuePair<string, string>("room_id", generatedCode),
                        new KeyValuePair<string, string>("type", typeCall == TypeCall.Audio ?  "audio_call" : "video_call"),
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.SendCallUrl + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();

                    if (string.IsNullOrEmpty(respond))
                    {
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "SendSGCall");

                        return (404, "Error in respond: " + respond);
                    }

                    var json = JObject.Parse(respond);
                    // Success returns an empty string, so callers get only the code and no data
                    // from the server.
                    if ((json["api_status"]?.ToString() ?? "") == "200")
                    {
                        return (200, "");
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "SendSGCall");

                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "SendSGCall", "RequestsAsync.cs", 399);

                    return (404, "Error in try => " + e.Message);
                }
            }
        }
    }
}
