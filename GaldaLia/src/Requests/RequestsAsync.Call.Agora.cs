/*
 * Creates a call record on the server for an Agora audio or video call and returns the parsed
 * CreateNewCallAgoraObject. The request goes through the shared retrying client, and the reply is
 * classified by its api_status field before any typed deserialization; an empty body, a failed
 * check or any exception ends in 404.
 */
using System.Collections.Generic;
using System.Net.Http;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using GaldaLia.Classes.Global;
using static GaldaLia.InitializeWoWonder.ApiUtilities;
using static GaldaLia.InitializeWoWonder.ApiEndpoints;
using static ApiResponseParser;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Call
        {
            public static async Task<(int respond, object respondObject)> CreateNewCallAgoraAsync(string recipientId, Classes.Call.TypeCall callType, string callId, string status, string accessToken)
            {
                try
                {
                    // This guard tests IsLoggedIn rather than IsValid as the other request methods
                    // do; the exception from either guard is caught below and returned as (404,
                    // message).
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn) throw new System.Exception(Get_String(Resource.String.Lbl_CheckYourInternetConnection));

                    if (string.IsNullOrEmpty(GetSetting(LicenseKeys.AccessTokenKey))) throw new System.Exception(Get_String(Resource.String.Lbl_YouNeedAPIKey));

                    // TypeCall.Audio maps to API_Request.type_audio and every other value to
                    // API_Request.type_video.
                    var dictionary = new[]
                    {
                        new KeyValuePair<string, string>("server_key", GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type",api_v4_function),
                        new KeyValuePair<string, string>("recipient_id", recipientId),
                        new KeyValuePair<string, string>("call_type", callType == Classes.Call.TypeCall.Audio ? API_Request.type_audio : API_Request.type_video),
                        new KeyValuePair<string, string>("call_id", callId),
                        new KeyValuePair<string, string>("status", status), 
                    };

                    var formContent = new FormUrlEncodedContent(dictionary);
                    // The session token is added as an explicit access_token query parameter on
                    // the create-call path under Website.
                    var response = await ExecuteWithRetry(() => Client.PostAsync(Website + "/api/v1/create-call" + "?access_token=" + Current.AccessToken, formContent), 4);
                    var json = await response.Content.ReadAsStringAsync();
                    if (!string.IsNullOrEmpty(json))
                    {
                        // A missing api_status defaults to "200", so a non-empty JSON object
                        // without that field counts as success; a body that is not a JSON object
                        // makes JObject.Parse throw and returns 404.
                        var apiStatus = JObject.Parse(json)["api_status"]?.ToString() ?? "200";
                        if (apiStatus == "200")
                        {
                            var dataObject = JsonConvert.DeserializeObject<Classes.Call.CreateNewCallAgoraObject>(json);
                            return (200, dataObject);
                        }
                        else
                        {
                            var errorMessage = JsonConvert.DeserializeObject<ErrorObject>(json);
                            // The raw field array is passed through Auth.WithoutCredentials before
                            // tracing, rather than the FormUrlEncodedContent that was sent.
                            await ApiTraceLogger.SendFormUrlEncodedAsync(Auth.WithoutCredentials(dictionary), json);
                            return (400, errorMessage);
                        }
                    }
                    else
                    {
                        await ApiTraceLogger.SendFormUrlEncodedAsync(Auth.WithoutCredentials(dictionary), json);
                        // An empty body returns 404 with that empty string as the payload.
                        return (404, json);
                    }
                }
                catch (System.Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    return (404, e.Message);
                }
            }
        }
    }
}
