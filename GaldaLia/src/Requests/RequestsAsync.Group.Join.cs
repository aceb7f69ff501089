/*
 * Searches for, joins and leaves groups for the signed-in account. Each method runs two guards
 * whose exception texts come from Android string resources through Application.Context. It then
 * posts form fields, with the stored token as user_id, to an endpoint URL that has the access
 * token appended. Joining and leaving parse the reply themselves and return 200 or 400. The search
 * hands the raw HTTP response to a GroupActionWorker and returns whatever tuple it produces, and
 * any exception ends as 404 with the SomeThingWentWrong text, a dash and the exception message.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Android.App;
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
            //========================= Join_Group =============================
            public static async Task<(int apiStatus, object respond)> JoinGroupSearchAsync(string groupsParams, string offset)
            {
                try
                {
                    // The worker is created before the guards run; it only receives the response
                    // after the post has completed.
                    var worker = new GroupActionWorker();
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(Application.Context.GetText(Resource.String.Lbl_No_Internet));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(Application.Context.GetText(Resource.String.Lbl_SomeThingWentWrong));

                    // The page size is fixed at 25 and offset is passed through exactly as the
                    // caller gives it, so paging depends entirely on the caller. Here groupsParams
                    // is the search keyword, not a group id.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("page_size ", "25"),
                        new KeyValuePair<string, string>("keyword", groupsParams),
                        new KeyValuePair<string, string>("offset", offset),
                    });

                    // The post is wrapped in a lambda for ExecuteWithRetry with a count of 4, like
                    // the join and leave calls below.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GroupSearchUrl + Current.AccessToken, formContent), 4);
                    worker.Response = response;
                    // Parsing is handed to the worker and run on the thread pool via Task.Run. Its
                    // tuple is returned unchanged, so the status codes for a search depend on
                    // GetResponseTask rather than on this method.
                    return await Task.Run(() => worker.GetResponseTask());
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "JoinGroupSearchAsync", "Group", 850);
                    return (404, Application.Context.GetText(Resource.String.Lbl_SomeThingWentWrong) + " - " + e.Message);
                }
            }

            //========================= Join_Group =============================
            public static async Task<(int apiStatus, object respond)> JoinGroupAsync(string groupsParams)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(Application.Context.GetText(Resource.String.Lbl_No_Internet));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(Application.Context.GetText(Resource.String.Lbl_SomeThingWentWrong));

                    // In this method groupsParams is the group id and is sent under that name.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("group_id", groupsParams),
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.JoinGroupUrl + Current.AccessToken, formContent), 4);
                    var json = await response.Content.ReadAsStringAsync();

                    // A 200 reply is parsed as JoinGroupObject; any other reply is traced under
                    // JoinGroupAsync and returned as 400 with an ErrorObject.
                    var respond = JsonConvert.DeserializeObject<JoinGroupObject>(json);
                    if (respond?.Status == 200)
                        return (200, respond);

                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(json);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, json, "JoinGroupAsync");

                    return (400, errorObject);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "JoinGroupAsync", "Group", 58);
                    return (404, Application.Context.GetText(Resource.String.Lbl_SomeThingWentWrong) + " - " + e.Message);
                }
            }

            //========================= Leave_Group =============================
            public static async Task<(int apiStatus, object respond)> LeaveGroupAsync(string groupsParams, string type)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(Application.Context.GetText(Resource.String.Lbl_No_Internet));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(Application.Context.GetText(Resource.String.Lbl_SomeThingWentWrong));

                    // The type argument is forwarded unchanged next to the group id; this method
                    // does not check its value.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("group_id", groupsParams),
                        new KeyValuePair<string, string>("type", type),
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.LeaveGroupUrl + Current.AccessToken, formContent), 4);
                    var json = await response.Content.ReadAsStringAsync();

                    // Leaving is answered with a plain MessageObject, not the JoinGroupObject used
                    // for joining.
                    var respond = JsonConvert.DeserializeObject<MessageObject>(json);
                    if (respond?.Status == 200)
                        return (200, respond);

                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(json);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, json, "LeaveGroupAsync");

                    return (400, errorObject);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "LeaveGroupAsync", "Group", 705);
                    return (404, Application.Context.GetText(Resource.String.Lbl_SomeThingWentWrong) + " - " + e.Message);
                }
            }
        }
    }
}
