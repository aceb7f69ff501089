/*
 * Reads a group's join requests, sends a group code with a value, and accepts or rejects a single
 * join request. In all three methods the connection and token guards run before the try block, so
 * a failed guard throws to the caller instead of becoming a 404 tuple. Each method posts user_id
 * set to the stored token plus its own fields, then parses a 200 reply into its own type. Any
 * other reply is traced under a fixed label and returned as 400 with an ErrorObject, and any
 * exception after the guards becomes 404 with an Error: prefix.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Group;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Group
        {
            /// <summary>
            /// Get Group join Requests
            /// </summary>
            public static async Task<(int apiStatus, object respond)> GetGroupJoinRequests(string groupId, string limit, bool type)
            {
                // These throws sit outside the try, so callers must be ready to catch them; only
                // failures after this point are turned into a tuple.
                if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ConnectionIsNotActive));
                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(AccessTokenIsNull));

                try
                {
                    var values = new List<KeyValuePair<string, string>>
                    {
                        new("user_id", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new("group_id", groupId),
                        new("limit", limit),
                        type ? new KeyValuePair<string, string>("type", "pending") : new KeyValuePair<string, string>("type", "accepted"),
                    };
                    var formContent = new FormUrlEncodedContent(values);

                    // ConfigureAwait(false) keeps the rest of this method, including the trace
                    // call, off the captured context; the caller's own await still resumes as it
                    // normally would.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GetPendingGroupMembers + Current.AccessToken, formContent), 4).ConfigureAwait(false);
                    var respond = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    var data = JsonConvert.DeserializeObject<GetGroupJoinRequestsObject>(respond);
                    if (data?.Status == 200)
                        return (200, data);

                    var dataUserError = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    // Traced under the endpoint name GetPendingGroupMembers rather than the method
                    // name.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "GetPendingGroupMembers");
                    return (400, dataUserError);
                }
                catch (Exception e)
                {
                    // LogException gets only the exception and a label here, without the class
                    // name and number that the other group methods pass.
                    ApiTraceLogger.LogException(e, "GetPendingGroupMembers");
                    return (404, "Error: " + e.Message);
                }
            }

            public static async Task<(int apiStatus, object respond)> SendGroupCodeRequest(string groupId, string value)
            {
                if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ConnectionIsNotActive));
                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(AccessTokenIsNull));

                try
                {
                    // value is sent unchanged together with the group id; a 200 reply is parsed as
                    // CodeObject.
                    var values = new List<KeyValuePair<string, string>>
                    {
                        new("user_id", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new("group_id", groupId),
                        new("value", value)
                    };
                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(values);

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GroupCodeRequest + Current.AccessToken, formContent), 4).ConfigureAwait(false);
                    var respond = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    var data = JsonConvert.DeserializeObject<CodeObject>(respond);
                    if (data?.Status == 200)
                        return (200, data);

                    var dataUserError = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "GroupCodeRequest");
                    return (400, dataUserError);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "GroupCodeRequest");
                    return (404, "Error: " + e.Message);
                }
            }

            /// <summary>
            /// Accept or reject-join request group
            /// </summary>
            public static async Task<(int apiStatus, object respond)> AcceptOrRejectJoinRequest(string requestId, string action)
            {
                if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ConnectionIsNotActive));
                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(AccessTokenIsNull));
            
                try
                {
                    // requestId identifies one join request, not a group, and action is forwarded
                    // unchanged; no group id is sent.
                    var values = new List<KeyValuePair<string, string>>
                    {
                        new("user_id", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new("request_id", requestId),
                        new("action", action)
                    };
                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(values);

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.AcceptOrRejectGroupJoinRequest + Current.AccessToken, formContent), 4).ConfigureAwait(false);
                    var respond = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    // A 200 reply is parsed as a MessageObject; any other reply is traced under
                    // AcceptOrRejectGroupJoinRequest.
                    var data = JsonConvert.DeserializeObject<MessageObject>(respond);
                    if (data?.Status == 200)
                        return (200, data);

                    var dataUserError = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "AcceptOrRejectGroupJoinRequest");
                    return (400, dataUserError);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "AcceptOrRejectGroupJoinRequest");
                    return (404, "Error: " + e.Message);
                }
            }
        }
    }
}
