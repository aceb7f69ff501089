/*
 * Sends the two Agora call actions, accepting a call and placing one, as form posts whose
 * call_action is "accepted" or "call". Both methods apply the LicenseState and access-token guards
 * and build a pair array with the token under s. They post through
 * ApiResponseParser.ExecuteWithRetry to the matching endpoint with Current.AccessToken appended,
 * then check api_status. Failures log the pairs after Auth.WithoutCredentials rather than the form
 * content. Empty bodies and exceptions return 404 with "Error. Try again" plus detail.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GaldaLia.Classes.Call;
using GaldaLia.Classes.Global;
using Exception = System.Exception;

namespace GaldaLia.Requests;

public static partial class RequestsAsync
{
    //=============================== Call ==========================================

    public static partial class Call
    {
        // Answere Call Type
        public static async Task<(int respondCode, object result)> AnswerCall(string userId ,TypeCall typeCallAgora)
        {
            try
            {
                // BinaryD gets literal keys here rather than AppTools fields. Whatever it returns
                // becomes the exception message that the catch turns into a 404.
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("NoConnection"));

                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                    throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("WorngSession"));

                //create api request

                KeyValuePair<string, string>[] dictionary = new KeyValuePair<string, string>[]
                {
                    new ("s", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                    new("call_action", "accepted"),
                    new("recipient_id", userId),
                    new("type", typeCallAgora == TypeCall.Audio ? "audio" : "video")
                };

                // The pair array is kept apart from the form content so the same pairs can later
                // go through Auth.WithoutCredentials for logging.
                FormUrlEncodedContent formContent = new FormUrlEncodedContent(dictionary);
                // Posted to AnswerCallAgoraUrl with the token appended; the retry helper receives
                // the request as a lambda with 4.
                var result = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.AnswerCallAgoraUrl + Current.AccessToken, formContent), 4);
                var respond = await result.Content.ReadAsStringAsync();

                // For an empty body the returned text is just "Error. Try again " with nothing
                // after it.
                if (string.IsNullOrEmpty(respond))
                {
                    await ApiTraceLogger.SendFormUrlEncodedAsync(Auth.WithoutCredentials(dictionary), respond, "AnswerCall");

                    return (404, $"Error. Try again {respond}");
                }

                // A body that is not a JSON object throws here and returns 404 from the catch. A
                // missing api_status becomes "" and takes the error branch.
                var object1 = JObject.Parse(respond)["api_status"]?.ToString() ?? "";
                if (object1 == "200")
                {
                    // Only an api_status of "200" yields the full body as
                    // CheckForAnswerAgoraObject.
                    var mainObject = JsonConvert.DeserializeObject<CheckForAnswerAgoraObject>(respond);
                    return (200, mainObject);
                }

                // Any other JSON is read as ErrorObject, logged with the filtered pairs, and
                // returned with 400.
                var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                 
                await ApiTraceLogger.SendFormUrlEncodedAsync(Auth.WithoutCredentials(dictionary), respond, "AnswerCall");

                return (400, error);
            }
            catch (Exception e)
            {
                // LogException receives only the exception here, with no tag or method name.
                ApiTraceLogger.LogException(e);

                return (404, $"Error. Try again {e.Message}");
            }
        }

        // ========================= Add or Call User For Agora =========================

        public static async Task<(int respondCode, object result)> CallUser(string userId, TypeCall typeCallAgora)
        {
            try
            {
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("NoConnection"));

                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                    throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("WorngSession"));

                //create api request
                 
                KeyValuePair<string, string>[] dictionary = new KeyValuePair<string, string>[]
                {
                    new ("s", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                    new("call_action", "call"),
                    new("recipient_id", userId),
                    new("type", typeCallAgora == TypeCall.Audio ? "audio" : "video")
                };

                FormUrlEncodedContent formContent = new FormUrlEncodedContent(dictionary);
                // Same request shape as AnswerCall, sent to CallUserAgoraUrl with call_action
                // "call".
                var result = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.CallUserAgoraUrl + Current.AccessToken, formContent), 4);
                var respond = await result.Content.ReadAsStringAsync();

                if (string.IsNullOrEmpty(respond))
                {
                    await ApiTraceLogger.SendFormUrlEncodedAsync(Auth.WithoutCredentials(dictionary), respond, "CallUser");

                    return (404, $"Error. Try again {respond}");
                }

                var object1 = JObject.Parse(respond)["api_status"]?.ToString() ?? "";
                // Within an api_status 200 reply, the nested status string picks the code: "400"
                // gives 200, "404" gives 300, and "3001", "3002" or anything else gives 400. For
                // example {"api_status":200,"status":"404"} returns (300, "404"). The payload is
                // always that status string, and a missing status gives (400, "").
                if (object1 == "200")
                {
                    // The body is parsed a second time to read status; it already parsed once
                    // above, so this step parses valid JSON.
                    var obj = JObject.Parse(respond)["status"]?.ToString() ?? "";
                    switch (obj)
                    {
                        case "400":
                            return (200, obj);
                        case "404":
                            return (300, obj);
                        case "3001":
                            return (400, obj);
                        case "3002":
                            return (400, obj);
                        default:
                            return (400, obj);
                    } 
                }

                // Reached only when api_status is not "200". Unlike the status cases above, this
                // path logs the response before returning 400.
                var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                 
                await ApiTraceLogger.SendFormUrlEncodedAsync(Auth.WithoutCredentials(dictionary), respond, "CallUser");

                return (400, error);
            }
            catch (Exception e)
            {
                // As in AnswerCall, exceptions are logged without context and returned as 404 with
                // the message appended.
                ApiTraceLogger.LogException(e);

                return (404, $"Error. Try again {e.Message}");
            }
        }
    }
}
