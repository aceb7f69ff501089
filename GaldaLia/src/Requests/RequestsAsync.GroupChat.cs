/*
 * Group chat operations are built on two request paths. The first five methods give a type key, a
 * file path and positional values to PostRequestLodingGroup. That helper looks up the field names
 * and the result type in GroupRequests, sends a multipart form, and returns either the reply
 * parsed into that type or an ErrorObject; the callers only pass its status through. The remaining
 * methods build their own form-encoded or GET request and parse the reply inline. Every public
 * method returns a tuple whose first item is 200 for a parsed success object, 400 for an
 * ErrorObject, or 404 for a string built from a caught exception.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using MimeTypes;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.GroupChat;

namespace GaldaLia.Requests;

public static partial class RequestsAsync
{
    public static partial class GroupChat
    {
        /// <summary>
        /// Edits a group chat
        /// </summary>
        public static async Task<(int respond, object respondList)> EditGroupChatAsync(string id, string groupName, string avatarPath)
        {
            try
            {
                // This method and GetGroupByIdAsync are gated on Methods.CheckConnectivity and the
                // site PageUrl, where the others check the license state and the stored access
                // token. Either failure throws into the catch and returns 404.
                if (!Methods.CheckConnectivity())
                    throw new Exception(ErrorWoWonderText.GlobalException);

                if (string.IsNullOrEmpty(ListUtils.SettingsSiteList?.PageUrl))
                    throw new Exception(ErrorWoWonderText.PageUrlNullException);

                // avatarPath is the file uploaded under "userfile". id and groupName map by
                // position to "group_id" and "group_name" in GroupRequests. An empty groupName or
                // avatarPath is simply left out of the form.
                var respond = await PostRequestLodingGroup(avatarPath, "api_edit_group_chat", "userfile", id, groupName).ConfigureAwait(false);
                // The helper returns only 200 or 400, so this switch passes its payload through
                // unchanged, and the default arm covers the 400 case with its ErrorObject.
                switch (respond.respond)
                {
                    case 200:
                    {
                        var json = respond.respondList;
                        return (200, json); 
                    }
                    default:
                        return (400, respond.respondList);
                }
            }
            catch (Exception e)
            {
                // Exceptions from the checks, from opening the file or from the request all end
                // here and become 404 with "Error " and the message.
                Methods.DisplayReportResultTrack(e);
                return (404, "Error " + e.Message);
            }
        }
         
        /// <summary>
        ///  Fetch all groups
        /// </summary>
        public static async Task<(int respond, object respondList)> GetGroupChatListAsync(string limit, string offset)
        {
            try
            {
                // Both guards throw into the catch. The access-token guard uses the
                // PageUrlNullException text as its message.
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception(ErrorWoWonderText.GlobalException);

                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                    throw new Exception(ErrorWoWonderText.PageUrlNullException);

                // No file is sent, so filePath and fileField are empty. limit and offset map to
                // "limit" and "offset", and an empty one is dropped: ("10", "") posts only
                // limit=10 beside server_key and type.
                var respond = await PostRequestLodingGroup("", "api_fetch_groups", "", limit, offset).ConfigureAwait(false);
                switch (respond.respond)
                {
                    case 200:
                    {
                        var json = respond.respondList;
                        return (200, json); 
                    }
                    default:
                        return (400, respond.respondList);
                }
            }
            catch (Exception e)
            {
                Methods.DisplayReportResultTrack(e);
                return (404, "Error " + e.Message);
            }
        }

        /// <summary>
        /// Fetch Group Chat Messages
        /// </summary>
        public static async Task<(int respond, object respondList)> FetchGroupChatMessagesAsync(string id, string beforeMessageId = "0", string afterMessageId = "0", string limit = "35")
        {
            try
            {
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception(ErrorWoWonderText.GlobalException);

                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                    throw new Exception(ErrorWoWonderText.PageUrlNullException);


                // The defaults are non-empty and are therefore always posted; only an explicit
                // empty string removes a field. Example: FetchGroupChatMessagesAsync("7") posts
                // group_id=7, before_message_id=0, after_message_id=0 and limit=35. "group_id" as
                // fileField has no effect because filePath is empty.
                var respond = await PostRequestLodingGroup("", "api_fetch_group_messages", "group_id", id, beforeMessageId, afterMessageId, limit).ConfigureAwait(false);
                switch (respond.respond)
                {
                    case 200:
                    {
                        var json = respond.respondList;
                        return (200, json); 
                    }
                    default:
                        return (400, respond.respondList);
                }
            }
            catch (Exception e)
            {
                Methods.DisplayReportResultTrack(e);
                return (404, "Error " + e.Message);
            }
        }

        /// <summary>
        /// Fetch Message By Id
        /// </summary>
        public static async Task<(int respond, object respondList)> FetchMessagesByIdAsync(string groupId ,string messageId)
        {
            try
            {
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception(ErrorWoWonderText.GlobalException);

                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                    throw new Exception(ErrorWoWonderText.PageUrlNullException);


                // Posts group_id and message_id under type api_refresh_group_messages. The reply
                // is parsed as GroupMessagesObject, the same type the full fetch uses.
                var respond = await PostRequestLodingGroup("", "api_refresh_group_messages", "group_id", groupId, messageId).ConfigureAwait(false);
                switch (respond.respond)
                {
                    case 200:
                    {
                        var json = respond.respondList;
                        return (200, json); 
                    }
                    default:
                        return (400, respond.respondList);
                }
            }
            catch (Exception e)
            {
                Methods.DisplayReportResultTrack(e);
                return (404, "Error " + e.Message);
            }
        }

        /// <summary>
        /// Send Message in group chat
        /// </summary>
        public static async Task<(int respond, object respondList)> Send_MessageToGroupChatAsync(string id, string messageHashId,
            string text = "",  string contact = "", string filePath = "", string imageUrl = "", string stickerId = "", string gifUrl = "",
            string lat = "", string lng = "", string replyId = "")
        {
            try
            {
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception(ErrorWoWonderText.GlobalException);

                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                    throw new Exception(ErrorWoWonderText.PageUrlNullException);
                 
                // The argument order differs from the parameter list: lat and lng come before
                // imageUrl, stickerId and gifUrl, matching the api_send_group_message field list,
                // so reordering either side would post values under the wrong names. gifUrl goes
                // out as "gif", and empty values are omitted, so a text-only message posts just
                // group_id, message_hash_id and text.
                var respond = await PostRequestLodingGroup(filePath, "api_send_group_message", "userfile", id, messageHashId, text, contact, lat, lng, imageUrl,
                    stickerId, gifUrl, replyId).ConfigureAwait(false);
                // A file given in filePath is attached under "userfile" in the same multipart form
                // as the text fields.
                switch (respond.respond)
                {
                    case 200:
                    {
                        var json = respond.respondList;
                        return (200, json); 
                    }
                    default:
                        return (400, respond.respondList);
                }
            }
            catch (Exception e)
            {
                Methods.DisplayReportResultTrack(e);
                return (404, "Error " + e.Message);
            }
        }
         
        /// <summary> 
        /// Add or Remove User To Group for group chat 
        /// </summary>
        public static async Task<(int respond, object respondList)> AddOrRemoveUserToGroupAsync(string groupId , string parts , string type)
        {
            try
            {
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception(ErrorWoWonderText.GlobalException);

                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                    throw new Exception(ErrorWoWonderText.PageUrlNullException);

                // parts and type are posted exactly as given, and the value from GetToken goes
                // under "user_id". No server_key field is added here.
                var formContent = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("user_id", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                    new KeyValuePair<string, string>("parts", parts), 
                    new KeyValuePair<string, string>("group_id", groupId), 
                    new KeyValuePair<string, string>("type", type),  
                });

                // This posts to ApiEndpoints.GroupChat, not the GroupChatUrl that the multipart
                // helper uses.
                var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GroupChat + Current.AccessToken, formContent), 4).ConfigureAwait(false);
                var json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                // The body is parsed as MessageObject to read Status, and on 200 that object
                // itself is returned.
                var respondList = JsonConvert.DeserializeObject<MessageObject>(json);
                switch (respondList?.Status)
                {
                    case 200:
                        return (200, respondList);
                    default:
                    {
                        var error = JsonConvert.DeserializeObject<ErrorObject>(json);
                        // The null-forgiving accesses assume the error body has an errors section.
                        // A body without one throws here, and the catch then returns 404 instead
                        // of 400.
                        var errortext = error!.Errors!.ErrorText;
                        // DisplayReportResult receives the source file name of the current stack
                        // frame, the raw JSON and the server's error text. GetFileName yields null
                        // when no symbol information is available.
                        Methods.DisplayReportResult(new StackTrace(true).GetFrame(0)!.GetFileName(), json, errortext, "");
                        return (400, error); 
                    }
                } 
            }
            catch (Exception e)
            {
                Methods.DisplayReportResultTrack(e);
                return (404, "Error " + e.Message);
            }
        }
        
        /// <summary>
        /// Exit from Group
        /// </summary> 
        public static async Task<(int respond, object respondList)> ExitGroupChatAsync(string groupId)
        {
            try
            {
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception(ErrorWoWonderText.GlobalException);

                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                    throw new Exception(ErrorWoWonderText.PageUrlNullException);

                // This form and the one in DeleteGroupChatAsync send AppSettings.ServerKey as
                // "server_key" alongside the GetToken value under "user_id".
                var formContent = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("user_id", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                    new KeyValuePair<string, string>("server_key", AppSettings.ServerKey), 
                    new KeyValuePair<string, string>("group_id", groupId),  
                });

                // Leaving posts to LeaveGroupChatUrl. The form matches DeleteGroupChatAsync
                // exactly, so the endpoint alone separates the two calls.
                var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.LeaveGroupChatUrl + Current.AccessToken, formContent), 4).ConfigureAwait(false);
                var json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                var respondList = JsonConvert.DeserializeObject<MessageObject>(json);
                switch (respondList?.Status)
                {
                    case 200:
                        return (200, respondList);
                    default:
                    {
                        var error = JsonConvert.DeserializeObject<ErrorObject>(json);
                        var errortext = error!.Errors!.ErrorText;
                        Methods.DisplayReportResult(new StackTrace(true).GetFrame(0)!.GetFileName(), json, errortext, "");
                        return (400, error); 
                    }
                }  
            }
            catch (Exception e)
            {
                Methods.DisplayReportResultTrack(e);
                return (404, "Error " + e.Message);
            }
        }

        /// <summary>
        /// Delete Group
        /// </summary> 
        public static async Task<(int respond, object respondList)> DeleteGroupChatAsync(string groupId)
        {
            try
            {
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception(ErrorWoWonderText.GlobalException);

                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                    throw new Exception(ErrorWoWonderText.PageUrlNullException);

                // Same three fields as ExitGroupChatAsync. Only the target URL below differs.
                var formContent = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("user_id", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                    new KeyValuePair<string, string>("server_key", AppSettings.ServerKey), 
                    new KeyValuePair<string, string>("group_id", groupId),  
                });

                // The reply is handled exactly like the other MessageObject posts: 200 returns the
                // parsed object, and anything else is reported and returned as an ErrorObject.
                var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GroupChat + Current.AccessToken, formContent), 4).ConfigureAwait(false);
                var json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                var respondList = JsonConvert.DeserializeObject<MessageObject>(json);
                switch (respondList?.Status)
                {
                    case 200:
                        return (200, respondList);
                    default:
                    {
                        var error = JsonConvert.DeserializeObject<ErrorObject>(json);
                        var errortext = error!.Errors!.ErrorText;
                        Methods.DisplayReportResult(new StackTrace(true).GetFrame(0)!.GetFileName(), json, errortext, "");
                        return (400, error); 
                    }
                }   
            }
            catch (Exception e)
            {
                Methods.DisplayReportResultTrack(e);
                return (404, "Error " + e.Message);
            }
        }
         
        /// <summary>
        /// Accept Group Chat Request
        /// </summary>  
        public static async Task<(int respond, object respondList)> AcceptGroupChatRequestAsync(string groupId)
        {
            try
            {
                // The guard messages pass DecodeString results through BinaryD, so the text comes
                // from those numeric keys rather than from ErrorWoWonderText.
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 60629)));

                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                    throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 59393)));

                // The first and third field names use the same DecodeString keys as
                // RejectGroupChatRequestAsync, 62805 and 63701, with the GetToken value and
                // groupId as values. Only the second pair differs between the two methods.
                var formContent = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 62805), InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                    new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 62525), ResourceStringDecoder.DecodeString("", 57478)), 
                    new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 63701), groupId),   
                });

                // Unlike most methods in this class, these awaits have no ConfigureAwait(false),
                // so their continuations resume on the caller's synchronization context.
                var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GroupChat + Current.AccessToken, formContent), 4);
                var json = await response.Content.ReadAsStringAsync();
                var respondList = JsonConvert.DeserializeObject<MessageObject>(json);
                switch (respondList?.Status)
                {
                    case 200:
                        return (200, respondList);
                    default:
                    {
                        var error = JsonConvert.DeserializeObject<ErrorObject>(json);
                        // Failures are sent with the form to ApiTraceLogger instead of
                        // DisplayReportResult, and no error text is read, so a body without an
                        // errors section still returns 400.
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, json, ResourceStringDecoder.DecodeString("", 57399));
                        return (400, error); 
                    }
                }  
            }
            catch (Exception e)
            {
                // The catch passes key 57399 for the first name argument, another decoded name and
                // the fixed number 626. The 404 text is a decoded prefix followed by the exception
                // message.
                ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 57399), ResourceStringDecoder.DecodeString("", 60714), 626);
                return (404, ResourceStringDecoder.DecodeString("", 62690) + e.Message);
            }
        }
          
        /// <summary>
        /// Reject Group Chat Request
        /// </summary>
        public static async Task<(int respond, object respondList)> RejectGroupChatRequestAsync(string groupId)
        {
            try
            {
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 58107)));

                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                    throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 59873)));

                // The second field's name and value come from keys 59841 and 37561. That pair is
                // the only difference from the form AcceptGroupChatRequestAsync posts.
                var formContent = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 62805), InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                    new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 59841), ResourceStringDecoder.DecodeString("", 37561)), 
                    new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 63701), groupId),   
                });

                // Same endpoint and retry call as AcceptGroupChatRequestAsync, but with
                // ConfigureAwait(false).
                var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GroupChat + Current.AccessToken, formContent), 4).ConfigureAwait(false);
                var json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                var respondList = JsonConvert.DeserializeObject<MessageObject>(json);
                switch (respondList?.Status)
                {
                    case 200:
                        return (200, respondList);
                    default:
                    {
                        var error = JsonConvert.DeserializeObject<ErrorObject>(json);
                        // As in the other DisplayReportResult paths, Errors must be present;
                        // otherwise the null-forgiving access throws and the result becomes 404.
                        var errortext = error!.Errors!.ErrorText;
                        Methods.DisplayReportResult(new StackTrace(true).GetFrame(0)!.GetFileName(), json, errortext, ResourceStringDecoder.DecodeString("", 57399));
                        return (400, error); 
                    }
                }  
            }
            catch (Exception e)
            {
                Methods.DisplayReportResultTrack(e);
                // Here the decoded prefix is passed through BinaryD before the exception message
                // is appended, whereas AcceptGroupChatRequestAsync uses the decoded string
                // directly.
                return (404, InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 57399)) + e.Message);
            }
        }
         
        /// <summary>
        /// Get Group By Id
        /// </summary> 
        public static async Task<(int respond, object respondList)> GetGroupByIdAsync(string groupId)
        {
            try
            {
                // The connectivity and PageUrl guards throw into the catch. PageUrl is needed
                // because the request URL below is built from it.
                if (!Methods.CheckConnectivity())
                    throw new Exception(ErrorWoWonderText.GlobalException);

                if (string.IsNullOrEmpty(ListUtils.SettingsSiteList?.PageUrl))
                    throw new Exception(ErrorWoWonderText.PageUrlNullException);

                // The signed-in user is the first entry of MyUserInfoList. A null or empty list
                // throws with the UserDataNullException text and returns 404.
                var dataUser = ListUtils.MyUserInfoList?.FirstOrDefault();
                if (dataUser == null)
                    throw new Exception(ErrorWoWonderText.UserDataNullException);

                // Here the user's own UserId is posted rather than the stored token, and groupId
                // goes out as "before_last_group_id".
                var formContent = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("user_id", dataUser.UserId),
                    new KeyValuePair<string, string>("before_last_group_id", groupId) 
                });

                // This request goes through ApiRequest.Get to app_api.php under the site PageUrl
                // with type group_chat_data, not through ApiResponseParser or any group chat
                // endpoint.
                var response = await ApiRequest.Get(ListUtils.SettingsSiteList?.PageUrl + "/app_api.php?application=phone&type=group_chat_data", formContent).ConfigureAwait(false);
                var respondList = response.respond;
                // A 200 from ApiRequest only means a reply arrived. The body's own Status must
                // still be 200; otherwise both branches parse the same respondObject as an
                // ErrorObject and return 400.
                switch (respondList)
                {
                    case 200:

                        var respondObject = ApiRequest.GetResponseData<MessageObject>(response.respondObject);
                        if (respondObject?.Status == 200)
                        {
                            return (200, respondObject); 
                        }
                        else
                        {
                            var error = ApiRequest.GetErrorResponseData<ErrorObject>(response.respondObject);
                            return (400, error); 
                        }
                    default:
                    {
                        var error = ApiRequest.GetErrorResponseData<ErrorObject>(response.respondObject);
                        return (400, error); 
                    }
                }  
            }
            catch (Exception e)
            {
                Methods.DisplayReportResultTrack(e);
                return (404, "Error " + e.Message);
            }
        }

        /// <summary>
        /// The fields each group chat request posts its values under, in the order its callers give them, and what its answer holds
        /// </summary>
        private static readonly Dictionary<string, (string[] Fields, Type Result)> GroupRequests = new()
        {
            ["api_edit_group_chat"] = (new[] { "group_id", "group_name" }, typeof(CreateGroupChatObject)),
            ["api_fetch_groups"] = (new[] { "limit", "offset" }, typeof(GroupListObject)),
            ["api_fetch_group_messages"] = (new[] { "group_id", "before_message_id", "after_message_id", "limit" }, typeof(GroupMessagesObject)),
            ["api_refresh_group_messages"] = (new[] { "group_id", "message_id" }, typeof(GroupMessagesObject)),
            ["api_send_group_message"] = (new[] { "group_id", "message_hash_id", "text", "contact", "lat", "lng", "image_url", "sticker_id", "gif", "reply_id" }, typeof(GroupSendMessageObject)),
        };

        /// <summary>
        /// Posts a group chat request with the server key, its type, its non-empty values and the file (if any) under fileField
        /// </summary>
        private static async Task<(int respond, object respondList)> PostRequestLodingGroup(string filePath, string type, string fileField, params string[] values)
        {
            // An unknown type throws KeyNotFoundException, which each caller turns into 404.
            // Fields are matched to values by position, so a non-empty value beyond the listed
            // fields throws IndexOutOfRangeException, and fewer values simply leave later fields
            // unsent.
            var (fields, result) = GroupRequests[type];
            // "server_key" carries the GetToken value here, whereas ExitGroupChatAsync and
            // DeleteGroupChatAsync send AppSettings.ServerKey under that name.
            var content = new MultipartFormDataContent
            {
                { new StringContent(InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)), "server_key" },
                { new StringContent(type), "type" },
            };
            // Null or empty values are skipped but keep their index, so values[i] always pairs
            // with fields[i]. Example: api_fetch_group_messages with ("7", "0", "", "35") gets
            // group_id=7, before_message_id=0 and limit=35.
            for (var i = 0; i < values.Length; i++)
                if (!string.IsNullOrEmpty(values[i]))
                    content.Add(new StringContent(values[i]), fields[i]);

            // The file is opened only when a path is given, and it is attached under fileField
            // with just its file name.
            if (!string.IsNullOrEmpty(filePath))
            {
                var file = new StreamContent(File.OpenRead(filePath));
                // The MIME lookup uses the text after the last dot. A path without a dot hands the
                // whole path to GetMimeType.
                file.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(MimeTypeMap.GetMimeType(filePath.Split('.').Last()));
                content.Add(file, fileField, Path.GetFileName(filePath));
            }

            // Every type in GroupRequests posts to GroupChatUrl with Current.AccessToken appended,
            // and the lambda reuses this one content object on each call.
            var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GroupChatUrl + Current.AccessToken, content), 4).ConfigureAwait(false);
            var json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            // The body is first read as MessageObject only for Status. On 200 it is parsed again
            // into the Result type from GroupRequests, so a caller receives, for example, a
            // GroupListObject for api_fetch_groups, typed as object.
            if (JsonConvert.DeserializeObject<MessageObject>(json)?.Status == 200)
                return (200, JsonConvert.DeserializeObject(json, result));

            // A non-200 reply is sent with the multipart content and the type key to
            // ApiTraceLogger before the ErrorObject is returned. An exception there propagates to
            // the caller's catch and becomes 404.
            await ApiTraceLogger.SendMultipartAsync(content, json, type);
            return (400, JsonConvert.DeserializeObject<ErrorObject>(json));
        }
    } 
}
