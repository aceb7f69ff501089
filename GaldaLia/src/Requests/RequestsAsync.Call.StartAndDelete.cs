/*
 * Sends two call requests to the server: one deletes a call by id, the other asks about a
 * recipient for an audio or video call. Each result comes back as a status code paired with a
 * payload. Both methods check LicenseState and the stored access-token setting, then build a form
 * with the server key and a type field. They post it through ApiResponseParser.ExecuteWithRetry
 * and read api_status from the JSON body. The payload is an empty string on 200, an ErrorObject on
 * 400, and ErrorRequest-prefixed text on 404, so callers must check its type against the code.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using InitializeBriteRio = GaldaLia.InitializeWoWonder;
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
            /// Returns (200, "") when the body's api_status reads 200 and (400, ErrorObject) for
            /// any other JSON. An empty body or anything thrown gives (404, text). callId is sent
            /// unchanged as call_id.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> DeleteCall(string callId)
            {
                try
                {
                    // Both guard failures throw instead of returning, so their message reaches the
                    // caller through the catch below as (404, ErrorRequest + message).
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(AppTools.NoInternetConnection));

                    // An empty or missing access-token setting stops the request before any
                    // network call; GetToken below reads the same key for server_key.
                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(AppTools.ApiKeysNotSet));

                    //============= Request delete (URL or API) ============
                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "delete_call"),
                        new KeyValuePair<string, string>("delete_call", ResourceStringDecoder.DecodeString("", 58261)),
                        new KeyValuePair<string, string>("call_id", callId)
                    });

                    // The lambda is handed to ExecuteWithRetry together with 4, so the post is
                    // issued by that helper rather than here. The URL is DeleteCallUrl with
                    // Current.AccessToken appended directly.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.DeleteCallUrl + Current.AccessToken, formContent), 4);
                    var result = await response.Content.ReadAsStringAsync();
                    
                    if (!string.IsNullOrEmpty(result))
                    {
                        // JObject.Parse throws on a body that is not a JSON object, such as an
                        // HTML error page. That lands in the catch and yields 404 rather than 400.
                        var json = JObject.Parse(result);
                        // A missing api_status becomes an empty string and falls to the error
                        // branch. A numeric 200 in the JSON still matches, because JToken.ToString
                        // renders it as "200".
                        var apiStatus = json["api_status"]?.ToString() ?? "";
                        if (apiStatus == "200")
                        {
                            return (200, "");
                        }
                        else
                        {
                            // The same body is read again as ErrorObject and logged with the
                            // request form before the 400 is returned.
                            var error = JsonConvert.DeserializeObject<ErrorObject>(result);
                            await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, result, ResourceStringDecoder.DecodeString("", 58392));
                            return (400, error);
                        }
                    }
                    else
                    {
                        // An empty body is still logged with the request form. Since result is
                        // empty here, the returned text is just the ErrorRequest prefix.
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, result, ResourceStringDecoder.DecodeString("", 58392));
                        return (404, AppTools.ErrorRequest + result);
                    }
                }
                catch (Exception e)
                {
                    // Every failure, from the guards, the post or the parsing, ends here and is
                    // logged before the 404 is returned with the exception message.
                    ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 58392), ResourceStringDecoder.DecodeString("", 60472), 636);
                    return (404, AppTools.ErrorRequest + e.Message);
                }
            }
            
            /// <summary>
            /// Follows the same path as DeleteCall but sends type is_other_online with toId as
            /// recipient_id. Only TypeCall.Audio maps to "audio"; every other value sends "video".
            /// Success returns (200, "") with no body data, so nothing from a successful response
            /// reaches the caller.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> StartCall(string toId, TypeCall typeCall)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(AppTools.NoInternetConnection));

                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(AppTools.ApiKeysNotSet));

                    //============= Request start calling (URL or API) ============
                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "is_other_online"),
                        new KeyValuePair<string, string>("is_other_online", ResourceStringDecoder.DecodeString("", 60723)),
                        new KeyValuePair<string, string>("recipient_id", toId),
                        new KeyValuePair<string, string>("call_type" , typeCall == TypeCall.Audio ? "audio" : "video") 
                    });

                    // Posted to StartCallUrl. The codes map as in DeleteCall: 200 on api_status
                    // "200", 400 with ErrorObject otherwise, and 404 on an empty body or an
                    // exception.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.StartCallUrl + Current.AccessToken, formContent), 4);
                    var result = await response.Content.ReadAsStringAsync();
                    
                    if (!string.IsNullOrEmpty(result))
                    {
                        var json = JObject.Parse(result);
                        var apiStatus = json["api_status"]?.ToString() ?? "";
                        if (apiStatus == "200")
                        {
                            return (200, "");
                        }
                        else
                        {
                            var e = JsonConvert.DeserializeObject<ErrorObject>(result);
                            // The error body is logged together with the form that produced it, so
                            // the logged request includes recipient_id and call_type.
                            await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, result, ResourceStringDecoder.DecodeString("", 59483));
                            return (400, e);
                        }
                    }
                    else
                    {
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, result, ResourceStringDecoder.DecodeString("", 59483));
                        return (404, AppTools.ErrorRequest + result);
                    }
                }
                catch (Exception e)
                {
                    // Exceptions are logged with their own tags and returned as 404 with the
                    // ErrorRequest prefix, matching the empty-body case.
                    ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 59483), ResourceStringDecoder.DecodeString("", 62329), 352);
                    return (404, AppTools.ErrorRequest + e.Message);
                }
            }
        }
    }
}
