/*
 * Three read requests for group chats, all with the same shape. Each checks
 * ApiTraceLogger.LicenseState and the stored access token, then posts form fields with a fixed
 * "type" value to the group chat URL with Current.AccessToken appended. The reply is parsed into a
 * type-specific object. Each method returns a status tuple: 200 carries the parsed object, 400 an
 * ErrorObject and 404 the text "Error: " plus the message of the caught exception. A failed
 * precondition check also lands in that catch, so it too yields 404 rather than 400.
 */
using System;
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
        #region Group Chat

        public static partial class GroupChat
        {
            /// <summary>
            /// Fetches one group's messages by offset and by after/before post ids. All three are
            /// posted as given, so an empty string is sent as an empty field rather than being left
            /// out of the form.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> GetGroupMessages(string groupId, string offset, string after, string before)
            {
                try
                {
                    // Both guards throw into the catch below, so a failed license check or a
                    // missing access token produces 404 with the text that BinaryD gives for the
                    // label key.
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Lbl_NoConnectionException"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Lbl_AccessTokenIsEmpty"));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "get_group_messages"),
                        new KeyValuePair<string, string>("group_id", groupId),
                        new KeyValuePair<string, string>("offset", offset),
                        new KeyValuePair<string, string>("after_post_id", after),
                        new KeyValuePair<string, string>("before_post_id", before),
                    });

                    // ExecuteWithRetry receives a factory lambda and the value 4; the captured
                    // formContent is the body for each PostAsync it starts.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GroupChatUrl + Current.AccessToken, formContent), 4);
                    var json = await response.Content.ReadAsStringAsync();
                    var data = JsonConvert.DeserializeObject<GroupMessagesObject>(json);
                    // Success is decided by the Status field inside the JSON body, not by the HTTP
                    // status code, so an HTTP error page that fails to parse as JSON throws and
                    // becomes 404.
                    if (data?.Status == 200)
                    {
                        return (apiStatus: 200, respond: data);
                    }
                    else
                    {
                        // This error branch reads the body again inside Task.Run and parses it as
                        // an ErrorObject. Unlike the two methods below, it does not send the
                        // request and reply to ApiTraceLogger.
                        return await Task.Run<(int, object)>(async () =>
                        {
                            var errorJson = await response.Content.ReadAsStringAsync();
                            var error = JsonConvert.DeserializeObject<ErrorObject>(errorJson);
                            return (400, error);
                        });
                    }
                }
                catch (Exception exception)
                {
                    // LogException receives the method name twice plus the fixed number 281, and
                    // the caller gets "Error: " followed by the exception message.
                    ApiTraceLogger.LogException(exception, nameof(GetGroupMessages), "GetGroupMessages", 281);
                    return (apiStatus: 404, respond: "Error: " + exception.Message);
                }
            }

            /// <summary>
            /// The userId argument is posted as "group_id" under type "get_group_chat_list", and
            /// afterIndex is posted as "after_thread_id".
            /// </summary>
            public static async Task<(int apiStatus, object respond)> GetGroupMessagesByID(string userId, string afterIndex)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Lbl_NoConnectionException"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Lbl_AccessTokenIsEmpty"));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "get_group_chat_list"),
                        new KeyValuePair<string, string>("group_id", userId),
                        new KeyValuePair<string, string>("after_thread_id", afterIndex),
                    });
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GroupChatUrl + Current.AccessToken, formContent), 4);
                    var json = await response.Content.ReadAsStringAsync();
                    var data = JsonConvert.DeserializeObject<GroupMessagesByIdObject>(json);
                    // This reply type is checked through its ApiStatus property, while the other
                    // two methods here check Status.
                    if (data?.ApiStatus == 200)
                    {
                        return (apiStatus: 200, respond: data);
                    }
                    else
                    {
                        var error = JsonConvert.DeserializeObject<ErrorObject>(json);
                        // A failed reply is sent together with the form to ApiTraceLogger before
                        // the error is returned. If that send throws, the catch turns the result
                        // into 404 instead of 400.
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, json, nameof(GetGroupMessagesByID));
                        return (apiStatus: 400, respond: error);
                    }
                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception, nameof(GetGroupMessagesByID), "GetGroupMessagesByID", 324);
                    return (apiStatus: 404, respond: "Error: " + exception.Message);
                }
            }

            /// <summary>
            /// Requests one group's details with type "get_group_chat". The userId argument is
            /// posted as "group_id".
            /// </summary>
            public static async Task<(int apiStatus, object respond)> FetchGroupInfoByID(string userId)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Lbl_NoConnectionException"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Lbl_AccessTokenIsEmpty"));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "get_group_chat"),
                        new KeyValuePair<string, string>("group_id", userId),
                    });
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GroupChatUrl + Current.AccessToken, formContent), 4);
                    var json = await response.Content.ReadAsStringAsync();
                    // The JSON is parsed as GroupChatByIdObject, and only a non-null result whose
                    // Status is 200 counts as success.
                    var data = JsonConvert.DeserializeObject<GroupChatByIdObject>(json);
                    if (data?.Status == 200)
                    {
                        return (apiStatus: 200, respond: data);
                    }
                    else
                    {
                        // On any other outcome the same JSON is read as an ErrorObject and logged
                        // with the form under this method's name.
                        var error = JsonConvert.DeserializeObject<ErrorObject>(json);
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, json, nameof(FetchGroupInfoByID));
                        return (apiStatus: 400, respond: error);
                    }
                }
                catch (Exception exception)
                {
                    // Same catch pattern as the methods above, with 698 as the fixed number passed
                    // to LogException.
                    ApiTraceLogger.LogException(exception, nameof(FetchGroupInfoByID), "FetchGroupInfoByID", 698);
                    return (apiStatus: 404, respond: "Error: " + exception.Message);
                }
            }
        }

        #endregion
    }
}
