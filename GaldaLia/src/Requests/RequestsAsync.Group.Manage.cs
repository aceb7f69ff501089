/*
 * Lists and reports groups, and creates, deletes and fetches a group by id, using two different
 * request styles. The four listing and report methods check AppTools.CheckInternetConnection and
 * read the access token from the local SQLite account table. They post once through
 * HttpClientCall.Session to an app_api.php URL whose type query picks the action, and on an
 * exception they show the message through Methods.DisplayReport and return the exception object
 * itself. The last three methods instead check LicenseState.IsLoggedIn and the stored token
 * setting, post through ApiResponseParser.ExecuteWithRetry to configured endpoints, trace failures
 * with ApiTraceLogger, and return the exception message as a string. In both styles a Status of
 * 200 gives (200, parsed object) and any other reply gives (400, ErrorObject).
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
            //Get ALL My Groups
            public static async Task<(int respondCode, object respond)> GetJoinedGroupsAsync(string userId, string offset, string limit)
            {
                try
                {
                    // A missing connection or empty stored token throws inside the try, so the
                    // caller gets a 404 whose payload is an Exception rather than a string.
                    if (!AppTools.CheckInternetConnection())
                        throw new Exception(InitializeWoWonder.WoWonder_Connection_Error);

                    // The same account column is read again for the form body, so the body carries
                    // the database token while the URL carries Current.AccessToken.
                    if (string.IsNullOrEmpty(WoWonderTools.GetAccountDataByColumn(SqLiteDatabase.TableColumn.AccessToken)))
                        throw new Exception(InitializeWoWonder.ErrorAccessToken404);

                    // Note the argument order: this method takes offset before limit, while
                    // GetRecommendedGroupsAsync takes limit before offset; both send them under
                    // the same field names.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", WoWonderTools.GetAccountDataByColumn(SqLiteDatabase.TableColumn.AccessToken)),
                        new KeyValuePair<string, string>("user_id", userId),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("offset", offset),
                    });

                    // Posted once with no retry wrapper. type=joined_groups in the query string
                    // picks the action, and a token appears both in the URL and in the body.
                    var response = await HttpClientCall.Session.PostAsync(InitializeWoWonder.WebsiteUrl + "/app_api.php?application=phone&type=joined_groups&access_token=" + Current.AccessToken, formContent).ConfigureAwait(false);
                    // The HTTP status code is never checked; only the Status field inside the JSON
                    // decides between 200 and 400, and text that is not JSON throws and ends as
                    // 404.
                    var respond = await response.Content.ReadAsStringAsync();

                    // Joined, recommended and own groups are all parsed into GetAllGroupsObject,
                    // so callers can handle the three lists the same way.
                    var data = JsonConvert.DeserializeObject<GetAllGroupsObject>(respond);
                    if (data?.Status == 200)
                    {
                        return (200, data);
                    }
                    else
                    {
                        var errorReport = JsonConvert.DeserializeObject<ErrorObject>(respond);
                        // A reply that is not 200 is passed to WoWonderTools.ResponseCodeAsync
                        // with the form body, the raw text and a label, and that call is awaited
                        // before 400 is returned.
                        await WoWonderTools.ResponseCodeAsync(formContent, respond, "Get ALL My Groups");
                        return (400, errorReport);
                    }
                }
                catch (Exception e)
                {
                    // The message is shown through Methods.DisplayReport, and the exception object
                    // itself becomes the payload.
                    Methods.DisplayReport.Results(e.Message);
                    return (404, e);
                }
            }

            //Recommended Groups items
            public static async Task<(int respondCode, object respond)> GetRecommendedGroupsAsync(string limit, string offset)
            {
                try
                {
                    if (!AppTools.CheckInternetConnection())
                        throw new Exception(InitializeWoWonder.WoWonder_Connection_Error);

                    if (string.IsNullOrEmpty(WoWonderTools.GetAccountDataByColumn(SqLiteDatabase.TableColumn.AccessToken)))
                        throw new Exception(InitializeWoWonder.ErrorAccessToken404);

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", WoWonderTools.GetAccountDataByColumn(SqLiteDatabase.TableColumn.AccessToken)),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("offset", offset),
                    });

                    // Same request as the joined-groups call but with type=get_groups and without
                    // a user_id field.
                    var response = await HttpClientCall.Session.PostAsync(InitializeWoWonder.WebsiteUrl + "/app_api.php?application=phone&type=get_groups&access_token=" + Current.AccessToken, formContent).ConfigureAwait(false);
                    var respond = await response.Content.ReadAsStringAsync();

                    var data = JsonConvert.DeserializeObject<GetAllGroupsObject>(respond);
                    if (data?.Status == 200)
                    {
                        return (200, data);
                    }
                    else
                    {
                        var errorReport = JsonConvert.DeserializeObject<ErrorObject>(respond);
                        await WoWonderTools.ResponseCodeAsync(formContent, respond, "GetRecommendedGroups");
                        return (400, errorReport);
                    }
                }
                catch (Exception e)
                {
                    Methods.DisplayReport.Results(e.Message);
                    return (404, e);
                }
            }

            //Get ALL My Groups
            public static async Task<(int respondCode, object respond)> GetMyGroupsAsync(string offset, string limit)
            {
                try
                {
                    if (!AppTools.CheckInternetConnection())
                        throw new Exception(InitializeWoWonder.WoWonder_Connection_Error);

                    if (string.IsNullOrEmpty(WoWonderTools.GetAccountDataByColumn(SqLiteDatabase.TableColumn.AccessToken)))
                        throw new Exception(InitializeWoWonder.ErrorAccessToken404);

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", WoWonderTools.GetAccountDataByColumn(SqLiteDatabase.TableColumn.AccessToken)),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("offset", offset),
                    });

                    // type=my_groups is sent with no user_id, so the token fields are the only
                    // identity in this request.
                    var response = await HttpClientCall.Session.PostAsync(InitializeWoWonder.WebsiteUrl + "/app_api.php?application=phone&type=my_groups&access_token=" + Current.AccessToken, formContent).ConfigureAwait(false);
                    var respond = await response.Content.ReadAsStringAsync();

                    var data = JsonConvert.DeserializeObject<GetAllGroupsObject>(respond);
                    if (data?.Status == 200)
                    {
                        return (200, data);
                    }
                    else
                    {
                        var errorReport = JsonConvert.DeserializeObject<ErrorObject>(respond);
                        // Failures here are traced under the label GetRecommendedGroups, the same
                        // label used by the recommended-groups call.
                        await WoWonderTools.ResponseCodeAsync(formContent, respond, "GetRecommendedGroups");
                        return (400, errorReport);
                    }
                }
                catch (Exception e)
                {
                    Methods.DisplayReport.Results(e.Message);
                    return (404, e);
                }
            }

            /// <summary>
            /// Reports a group with a text. The pageId argument is sent as group_id, and a 200
            /// reply is parsed as MessageObject.
            /// </summary>
            public static async Task<(int respondCode, object respond)> ReportGroupAsync(string pageId, string text)
            {
                try
                {
                    if (!AppTools.CheckInternetConnection())
                        throw new Exception(InitializeWoWonder.WoWonder_Connection_Error);

                    if (string.IsNullOrEmpty(WoWonderTools.GetAccountDataByColumn(SqLiteDatabase.TableColumn.AccessToken)))
                        throw new Exception(InitializeWoWonder.ErrorAccessToken404);

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", WoWonderTools.GetAccountDataByColumn(SqLiteDatabase.TableColumn.AccessToken)),
                        new KeyValuePair<string, string>("group_id", pageId),
                        new KeyValuePair<string, string>("text", text),
                    });

                    // type=report_group picks the action; like the listing calls, this is a single
                    // post with no retry.
                    var response = await HttpClientCall.Session.PostAsync(InitializeWoWonder.WebsiteUrl + "/app_api.php?application=phone&type=report_group&access_token=" + Current.AccessToken, formContent).ConfigureAwait(false);
                    var respond = await response.Content.ReadAsStringAsync();

                    var data = JsonConvert.DeserializeObject<MessageObject>(respond);
                    if (data?.Status == 200)
                    {
                        return (200, data);
                    }
                    else
                    {
                        var errorReport = JsonConvert.DeserializeObject<ErrorObject>(respond);
                        await WoWonderTools.ResponseCodeAsync(formContent, respond, "ReportGroup");
                        return (400, errorReport);
                    }
                }
                catch (Exception e)
                {
                    Methods.DisplayReport.Results(e.Message);
                    return (404, e);
                }
            }

            /// <summary>
            /// Creates a group from text fields only, form-encoded and posted to the same
            /// CreateGroup endpoint that the multipart image methods use; a 200 reply is parsed as
            /// CreateGroupObject.
            /// </summary>
            public static async Task<(int respondCode, object respond)> CreateGroupAsync(string groupName, string groupTitle, string category, string about, string privacy)
            {
                try
                {
                    // IsLoggedIn is checked here instead of IsValid; a false value throws the
                    // connection-error text, which ends as 404 with that message.
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(InitializeWoWonder.WoWonder_Connection_Error);

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ErrorAccessToken404);

                    // The stored token is sent as access_token, whereas the join and join-request
                    // calls send it as user_id.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("group_name", groupName),
                        new KeyValuePair<string, string>("group_title", groupTitle),
                        new KeyValuePair<string, string>("category", category),
                        new KeyValuePair<string, string>("about", about),
                        new KeyValuePair<string, string>("privacy", privacy),
                    });

                    // Unlike the listing calls above, this post goes through ExecuteWithRetry as a
                    // lambda with a count of 4.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.CreateGroup + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();

                    var data = JsonConvert.DeserializeObject<CreateGroupObject>(respond);
                    if (data?.Status == 200)
                    {
                        return (200, data);
                    }
                    else
                    {
                        var errorReport = JsonConvert.DeserializeObject<ErrorObject>(respond);
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "CreateGroup");
                        return (400, errorReport);
                    }
                }
                catch (Exception e)
                {
                    // An empty class name is passed to the logger, and the caller gets only the
                    // message string, not the exception.
                    ApiTraceLogger.LogException(e, "CreateGroup", "", 345);
                    return (404, e.Message);
                }
            }

            /// <summary>
            /// Posts to DeleteGroupUrl like Delete_Group_Async, but sends access_token, group_id
            /// (from pageId) and text instead of type and user_id, and expects a MessageObject
            /// rather than a CodeObject.
            /// </summary>
            public static async Task<(int respondCode, object respond)> DeleteGroupAsync(string pageId, string text)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(InitializeWoWonder.WoWonder_Connection_Error);

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ErrorAccessToken404);

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("group_id", pageId),
                        new KeyValuePair<string, string>("text", text),
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.DeleteGroupUrl + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();

                    var data = JsonConvert.DeserializeObject<MessageObject>(respond);
                    if (data?.Status == 200)
                    {
                        return (200, data);
                    }
                    else
                    {
                        var errorReport = JsonConvert.DeserializeObject<ErrorObject>(respond);
                        // Traced under the label DeleteGroup before the ErrorObject is returned
                        // with 400.
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "DeleteGroup");
                        return (400, errorReport);
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "DeleteGroup", "", 661);
                    return (404, e.Message);
                }
            }

            /// <summary>
            /// Fetches one group by id through GetGroupDataUrl; a 200 reply is parsed as
            /// GetGroupDataObject.
            /// </summary>
            public static async Task<(int respondCode, object respond)> GetGroupDataAsync(string groupId)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(InitializeWoWonder.WoWonder_Connection_Error);

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ErrorAccessToken404);

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("group_id", groupId),
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GetGroupDataUrl + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();

                    var data = JsonConvert.DeserializeObject<GetGroupDataObject>(respond);
                    if (data?.Status == 200)
                    {
                        return (200, data);
                    }
                    else
                    {
                        // Any reply that is not 200, including one whose Status is missing, is
                        // parsed as ErrorObject and traced under GetGroupData.
                        var errorReport = JsonConvert.DeserializeObject<ErrorObject>(respond);
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "GetGroupData");
                        return (400, errorReport);
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "GetGroupData", "", 99);
                    return (404, e.Message);
                }
            }

        }
    }
}
