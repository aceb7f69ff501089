/*
 * Two group-chat calls post URL-encoded forms to ApiEndpoints.GroupChat with Current.AccessToken
 * appended. One creates a group from a name and title, and the other sends a group id and reads
 * the reply as a MessageObject. Both share the license-then-token prechecks. Both map results to
 * 200 with the parsed object, 400 with an ErrorObject after tracing, or 404 with the method name
 * and exception message.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.GroupChat;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        //#############  GroupChat  #############
        public static partial class GroupChat
        {
            /// <summary>
            /// create group chat
            /// </summary>
            /// <param name="groupName"></param>
            /// <param name="groupTitle"></param>
            /// <returns></returns>
            public static async Task<(int apiStatus, object respond)> Create_Group(string groupName, string groupTitle)
            {
                // The two checks throw plain literal messages; both are caught below, so callers
                // see them only inside the 404 string.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new System.Exception("Access Token is Null");
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new System.Exception("User Cannot be empty");

                    // The stored token is sent as user_id beside a fixed hash literal that is
                    // identical in both methods here.
                    var data = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("hash", "2663a52117b36790513502b5cb7215e136e85665c33902eee36d0b49b67b5e76"),
                        new KeyValuePair<string, string>("group_name", groupName),
                        new KeyValuePair<string, string>("group_title", groupTitle)
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GroupChat + Current.AccessToken, data), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    // Success depends on the status inside the body parsed as GroupListObject; a
                    // null parse or any other status takes the error path.
                    var result = JsonConvert.DeserializeObject<GroupListObject>(respond);
                    if (result?.Status == 200)
                    {
                        return (200, result);
                    }

                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    // The trace call is tagged with the outer class name rather than the method
                    // name.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(data, respond, nameof(RequestsAsync));

                    return (400, errorObject);
                }
                catch (System.Exception exception)
                {
                    ApiTraceLogger.LogException(exception, "RequestsAsync", "Create_Group", 234);
                    // nameof keeps the prefix in step with the method name, giving "Create_Group "
                    // followed by the exception text.
                    return (404, $"{nameof(Create_Group)} " + exception.Message);
                }
            }

            public static async Task<(int apiStatus, object respond)> Create_Group_Photo(string groupId)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new System.Exception("Access Token is Null");
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new System.Exception("User Cannot be empty");

                    var data = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("hash", "2663a52117b36790513502b5cb7215e136e85665c33902eee36d0b49b67b5e76"),
                        new KeyValuePair<string, string>("group_id", groupId)
                    });

                    // Same endpoint as Create_Group; the two calls differ only in the fields sent,
                    // here group_id instead of group_name and group_title.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GroupChat + Current.AccessToken, data), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    // The reply is parsed as MessageObject, so a success here carries a different
                    // type than Create_Group and callers must cast accordingly.
                    var result = JsonConvert.DeserializeObject<MessageObject>(respond);
                    if (result?.Status == 200)
                    {
                        return (200, result);
                    }

                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(data, respond, nameof(RequestsAsync));

                    return (400, errorObject);
                }
                catch (System.Exception exception)
                {
                    ApiTraceLogger.LogException(exception, "RequestsAsync", "Create_Group_Photo", 662);
                    return (404, $"{nameof(Create_Group_Photo)} " + exception.Message);
                }
            }
        }
    }
}
