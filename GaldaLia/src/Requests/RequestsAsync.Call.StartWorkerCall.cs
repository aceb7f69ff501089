/*
 * Posts a call request to a recipient and returns 200 with the response as
 * CreateNewCallAgoraObject when the server's data field reads "sent". StartWorkerCall checks
 * LicenseState and the stored access token, then posts a form through
 * ApiResponseParser.ExecuteWithRetry to SendCall with Current.AccessToken appended. The body then
 * maps to 200, to 400 with an ErrorObject, or to 404 with ErrorMessage.TextContent plus a message.
 */
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Polly;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using GaldaLia.Classes;
using GaldaLia.Classes.Call;
using GaldaLia.Classes.Comments;
using GaldaLia.Classes.Global;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        #region Call Socket

        public static partial class Call
        {
            /// <summary>
            /// Starts a call to a user and returns the streaming tokens of the call.
            /// </summary>
            /// <param name="toUserId">user_id</param>
            /// <param name="typeCall">audio or video</param>
            public static async Task<(int Code, object Result)> StartWorkerCall(string toUserId, TypeCall typeCall)
            {
                try
                {
                    // The thrown messages here come from Communication rather than AppTools. The
                    // caller sees them after the catch prefixes ErrorMessage.TextContent.
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(Communication.CheckConnectivityOfDevice);
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(Communication.CheckWebsite);

                    // user_id carries the value GetToken returns for the access-token key. Audio
                    // maps to "voice" here, unlike the "audio" sent by StartCall. call_status is
                    // always sent empty.
                    KeyValuePair<string, string>[] formList =
                    {
                        new KeyValuePair<string, string>("user_id", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("recipient_id", toUserId),
                        new KeyValuePair<string, string>("send_call", "send"),
                        new KeyValuePair<string, string>("call_type", typeCall == Classes.Call.TypeCall.Audio ? "voice" : "video"),
                        new KeyValuePair<string, string>("call_status", "")
                    };

                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(formList);

                    // Posted to SendCall with the token appended; ExecuteWithRetry receives the
                    // request as a lambda together with 4.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.SendCall + Current.AccessToken, formContent), 4);

                    var respond = await response.Content.ReadAsStringAsync();
                    // An empty body adds nothing to the message, so the 404 payload is
                    // ErrorMessage.TextContent alone.
                    if (string.IsNullOrEmpty(respond))
                    {
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "Response");
                        return (404, ErrorMessage.TextContent + respond);
                    }

                    // Success is decided by the data field alone, not api_status: {"data":"sent"}
                    // returns 200, while {"api_status":200} without data falls through to 400. A
                    // body that is not a JSON object throws here and ends in the 404 catch.
                    if ((JObject.Parse(respond)["data"]?.ToString() ?? "") == "sent")
                    {
                        // The whole body, not just data, is deserialized into the returned object.
                        var data = JsonConvert.DeserializeObject<CreateNewCallAgoraObject>(respond);
                        return (200, data);
                    }

                    // Any other JSON is read as ErrorObject and logged with the request form under
                    // "Response" before the 400 is returned.
                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "Response");
                    return (400, errorObject);
                }
                catch (Exception e)
                {
                    // Guard exceptions and parse errors alike are logged under the StartWorkerCall
                    // name and returned as 404 with the exception message.
                    ApiTraceLogger.LogException(e, "Response", nameof(StartWorkerCall), 498);
                    return (404, ErrorMessage.TextContent + e.Message);
                }
            }
        }

        #endregion
    }
}
