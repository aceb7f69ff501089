/*
 * Sends three POST calls tied to the signed-in session. The first sends page_name, request_type
 * and user fields with role "member", the second submits join_new_request to the invitation
 * endpoint, and the third files a report against a user id. They gate on LicenseState.IsLoggedIn
 * rather than IsValid and throw AppResources texts, then require a non-empty stored access-token
 * setting. Each builds a form, sends it through ApiResponseParser.ExecuteWithRetry and parses the
 * reply. It returns (200, object), (400, ErrorObject) after SendFormUrlEncodedAsync, or (404,
 * message) for any exception, guard failures included.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.User;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Global
        {
            //Check Send Request 
            public static async Task<(int respondCode, object result)> Send_Request_Join_Group(string pageName, string requestType, string user)
            {
                // Send_Request_Join_Group forwards pageName, requestType and user unchanged and
                // always sets role to "member".
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(AppResources.Text_Device_Not_Connected_Internet);

                    // This guard reads the stored token setting, but the form below sends
                    // Current.AccessToken rather than the GetToken value.
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(AppResources.Text_Please_Login);

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("page_name", pageName),
                        new KeyValuePair<string, string>("request_type", requestType),
                        new KeyValuePair<string, string>("access_token", Current.AccessToken),
                        new KeyValuePair<string, string>("user", user),
                        new KeyValuePair<string, string>("role", "member"),
                    });

                    // This is the only call in the file whose URL is not followed by
                    // Current.AccessToken; the token travels only in the access_token field.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.RequestJoinGroupUrl, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    // A 200 reply is deserialized as UserContactsObject. A null result or any
                    // other status goes to the 400 branch.
                    var data = JsonConvert.DeserializeObject<UserContactsObject>(respond);
                    if (data?.Status == 200)
                    {
                        return (200, data);
                    }
                    else
                    {
                        var ex1 = JsonConvert.DeserializeObject<ErrorObject>(respond);

                        // Handle error
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "Send_Request_Join_Group");
                        return (400, ex1);
                    }
                }
                catch (Exception e)
                {
                    // Handle error
                    ApiTraceLogger.LogException(e, "Send_Request_Join_Group", "RequestsAsync", 1073);

                    // Returns the bare exception message, with no prefix, as the 404 payload.
                    return (404, e.Message);
                }
            }

            //Check Send Request 
            public static async Task<(int respondCode, object result)> Send_Request_Join_Group_v2()
            {
                // Send_Request_Join_Group_v2 takes no arguments. It submits
                // join_new_request=submit with the GetToken value and parses the reply as
                // InvitationObject.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(AppResources.Text_Device_Not_Connected_Internet);

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(AppResources.Text_Please_Login);

                    var formContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("join_new_request", "submit")
                    });
                    
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.InvitationUrl + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    var data = JsonConvert.DeserializeObject<InvitationObject>(respond);
                    if (data?.Status == 200)
                    {
                        // After a 200 the login state is checked again, so a logout during the
                        // request yields 404 instead of the parsed data.
                        if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                            throw new Exception(AppResources.Text_Device_Not_Connected_Internet);

                        return (200, data);
                    }
                    else
                    {
                        var ex1 = JsonConvert.DeserializeObject<ErrorObject>(respond);

                        // Handle error
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "Send_Request_Join_Group_v2");
                        return (400, ex1);
                    }
                }
                catch (Exception e)
                {
                    // Handle error
                    ApiTraceLogger.LogException(e, "Send_Request_Join_Group_v2", "RequestsAsync", 1538);

                    // The 404 text is prefixed with "Api_request: ", which the other two methods
                    // in this file do not add.
                    return (404, "Api_request: " + e.Message);
                }
            }
            //Check Send Request 
            public static async Task<(int respondCode, object result)> Report(string id)
            {
                // Report always sends reason "Report" with the given id as user_id, so the caller
                // cannot supply a reason of its own.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(AppResources.Text_Device_Not_Connected_Internet);

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(AppResources.Text_Please_Login);

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("reason", "Report"),
                        new KeyValuePair<string, string>("user_id", id)
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.ReportUrl + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    // A 200 reply is read as MessageObject and, like v2, passes a second login
                    // check before it is returned.
                    var data = JsonConvert.DeserializeObject<MessageObject>(respond);
                    if (data?.Status == 200)
                    {
                        if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                            throw new Exception(AppResources.Text_Device_Not_Connected_Internet);

                        return (200, data);
                    }
                    else
                    {
                        var ex1 = JsonConvert.DeserializeObject<ErrorObject>(respond);

                        // Handle error
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "Report");
                        return (400, ex1);
                    }
                }
                catch (Exception e)
                {
                    // Handle error
                    ApiTraceLogger.LogException(e, "Report", "RequestsAsync", 809);

                    return (404, e.Message);
                }
            }
        }
    }
}
