/*
 * Sends one group membership change for a single user to the group chat endpoint and maps the
 * outcome onto a status tuple. It returns 200 with the parsed AddOrRemoveUserToGroupObject when
 * the body's Status is 200. It returns 400 with an ErrorObject after the request and reply have
 * been sent to ApiTraceLogger. It returns 404 with a message string when anything throws,
 * including the two precondition checks.
 */
using System;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using System.Collections.Generic;
using InAppBilling.InAppCore;
using static GaldaLia.InitializeWoWonder;


using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.GroupChat;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class GroupChat
        {
            public static async Task<(int apiStatus, object respond)> AddOrRemoveUserToGroupAsync(string groupId, string userIdAdd)
            {
                try
                {                    
                    // Both checks throw rather than return, so a failure reaches the catch below
                    // and comes back as 404, carrying the text that BinaryD produces for the key.
                    if (!ApiTraceLogger.LicenseState.IsValid)
                    {
                        throw new Exception(ApiUtilities.BinaryD("ErrorNetworkConnection"));
                    }

                    if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))                        
                    {
                        throw new Exception(ApiUtilities.BinaryD("ErrorNetworkCredentials"));
                    }
                     
                    // The user id passed in is posted under the "remove" field. The "user_id"
                    // field carries the value from GetToken, and Current.AccessToken goes out both
                    // as "s" and as the URL suffix.
                    var contentString = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("s", Current.AccessToken),
                        new KeyValuePair<string, string>("group_id", groupId),
                        new KeyValuePair<string, string>("remove", userIdAdd),
                    }); 
                    
                    // The PostAsync call is wrapped in a lambda so ExecuteWithRetry starts it
                    // itself, with 4 as its second argument; the same form content object is
                    // captured for every call of the lambda.
                    var respond = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.GroupChatUrl + Current.AccessToken, contentString), 4);

                    var json = await respond.Content.ReadAsStringAsync();
                    var dataObject = JsonConvert.DeserializeObject<AddOrRemoveUserToGroupObject>(json);
                    if (dataObject?.Status == 200)
                    {
                        return (200, dataObject);
                    }
                    // A null result or any Status other than 200 lands here, and the same JSON
                    // string is parsed a second time as an ErrorObject.
                    var error = JsonConvert.DeserializeObject<ErrorObject>(json);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(contentString, json, MethodBase.GetCurrentMethod()?.Name);
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    // nameof(e.Message) is the constant "Message", so the returned text is
                    // "Message" followed directly by the exception text, e.g. "MessageA task was
                    // canceled.".
                    return (404, $"{nameof(e.Message)}" + e.Message);
                }
            }
        }
    }
}
