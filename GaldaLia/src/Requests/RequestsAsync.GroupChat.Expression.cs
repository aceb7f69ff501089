/*
 * Three group-chat actions post to GroupChatUrl with Current.AccessToken appended and the stored
 * token sent as access_token. They create a group with an uploaded avatar file, add or remove a
 * user by a caller-chosen type, and send a join request by group id. Each first requires
 * LicenseState.IsLoggedIn and a stored token, throwing messages looked up through
 * InitializeWoWonder.StringForBinary. A body status of 200 returns a typed object; any other reply
 * is parsed as ErrorObject, traced and returned with 400, and any exception is logged and returned
 * as 404 with an "Error code: " prefix.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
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
        /// Unlike CreateGroupChatAsync, the file is mandatory here: fileName is opened directly, so
        /// a missing or unreadable path throws and returns 404 before any request is sent.
        /// </summary>
        public static async Task<(int respondCode, object result)> CreateGroupChat_Expression(string gid, string userId, string fileName)
        {
            try
            {
                // These methods gate on IsLoggedIn, whereas the other request files check IsValid.
                if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                    throw new Exception(InitializeWoWonder.StringForBinary(351212));

                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                    throw new Exception(InitializeWoWonder.StringForBinary(351213));
                 
                // Kept as a plain array rather than form content because each pair becomes a
                // separate string part of the multipart body below.
                var formData = new KeyValuePair<string, string>[]
                {
                    new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                    new KeyValuePair<string, string>("type", "create_group"),
                    new KeyValuePair<string, string>("gid", gid),
                    new KeyValuePair<string, string>("user_id", userId),
                };
                
                var attachmentFile = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                // The upload name is the text after the last backslash, and the MIME type comes
                // from the text after the last dot, so "D:\img\g.jpg" yields "g.jpg" and the type
                // looked up for "jpg".
                var filename = fileName.Split('\\').Last();
                string mimeType = MimeTypeMap.GetMimeType(fileName.Split('.').Last());

                var fileStreamContent = new StreamContent(attachmentFile);
                fileStreamContent.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(mimeType);
                fileStreamContent.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("form-data")
                {
                    Name = "avatar",
                    FileName = filename
                };

                // A new GUID boundary per call gives each multipart body its own delimiter; the
                // four string parts go first and the avatar part last.
                Guid Boundary = Guid.NewGuid();
                var multiPartContent = new MultipartFormDataContent(Boundary.ToString());

                foreach (var item in formData)
                {
                    multiPartContent.Add(new StringContent(item.Value), item.Key);
                } 

                multiPartContent.Add(fileStreamContent);

                var request = new HttpRequestMessage
                {
                    RequestUri = new Uri(InitializeWoWonder.ApiEndpoints.GroupChatUrl + Current.AccessToken),
                    Method = HttpMethod.Post,
                    Content = multiPartContent,
                };
                // A User-Agent header from InitializeWoWonder.Constant is added to this request
                // only; the URL-encoded calls below set none of their own.
                request.Headers.Add("User-Agent", new[] { InitializeWoWonder.Constant.UserAgent });
                var response = await ApiResponseParser.ExecuteWithRetry(ApiResponseParser.Client.SendAsync(request), 4);

                var json = await response.Content.ReadAsStringAsync();
                // The reply uses CreateGroupChatObject, as CreateGroupChatAsync does, so both
                // creation paths give callers the same success type.
                var dataObject = JsonConvert.DeserializeObject<CreateGroupChatObject>(json);
                if (dataObject?.Status == 200)
                {
                    return (200, dataObject);
                }

                var dataError = JsonConvert.DeserializeObject<ErrorObject>(json);
                await ApiTraceLogger.SendMultipartAsync(multiPartContent, json, "TaskAddOrRemoveUserToGroupChat");
                return (400, dataError);
            }
            catch (Exception e)
            {
                ApiTraceLogger.LogException(e, "TaskAddOrRemoveUserToGroupChat", "CreateGroupChat_Expression", 96);
                return (404, "Error code: " + e.Message);
            }
        }

        /// <summary>
        /// The type argument is forwarded as the form's type field without checking, so the action
        /// requested depends entirely on the caller's value.
        /// </summary>
        public static async Task<(int respondCode, object result)> AddOrRemoveUserToGroupChat_Expression(string type, string gid, string userId)
        {
            try
            {
                if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                    throw new Exception(InitializeWoWonder.StringForBinary(351237));

                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                    throw new Exception(InitializeWoWonder.StringForBinary(351214));

                var formData = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                    new KeyValuePair<string, string>("type", type),
                    new KeyValuePair<string, string>("gid", gid),
                    new KeyValuePair<string, string>("user_id", userId),
                });

                var request = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GroupChatUrl + Current.AccessToken, formData), 4);

                var json = await request.Content.ReadAsStringAsync();
                // This method and Join_Or_Leave_GroupChat_Expression both parse success into
                // AddOrRemoveUserToGroupObject.
                var dataObject = JsonConvert.DeserializeObject<AddOrRemoveUserToGroupObject>(json);
                if (dataObject?.Status == 200)
                {
                    return (200, dataObject);
                }

                var dataError = JsonConvert.DeserializeObject<ErrorObject>(json);
                await ApiTraceLogger.SendFormUrlEncodedAsync(formData, json, "AddOrRemoveUserToGroupObject");
                return (400, dataError);
            }
            catch (Exception e)
            {
                ApiTraceLogger.LogException(e, "AddOrRemoveUserToGroupObject", "AddOrRemoveUserToGroupChat_Expression", 506);
                return (404, "Error code: " + e.Message);
            }
        }
        
        /// <summary>
        /// Only the group id is supplied, and the type field is fixed to join_requests; the reply
        /// is read the same way as in the add/remove call.
        /// </summary>
        public static async Task<(int respondCode, object result)> Join_Or_Leave_GroupChat_Expression(string gid)
        {
            try
            {
                if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                    throw new Exception(InitializeWoWonder.StringForBinary(351228));

                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                    throw new Exception(InitializeWoWonder.StringForBinary(351215));

                var formData = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                    new KeyValuePair<string, string>("type", "join_requests"),
                    new KeyValuePair<string, string>("gid", gid)
                });

                var request = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GroupChatUrl + Current.AccessToken, formData), 4);

                var json = await request.Content.ReadAsStringAsync();
                var dataObject = JsonConvert.DeserializeObject<AddOrRemoveUserToGroupObject>(json);
                if (dataObject?.Status == 200)
                {
                    return (200, dataObject);
                }

                var dataError = JsonConvert.DeserializeObject<ErrorObject>(json);
                await ApiTraceLogger.SendFormUrlEncodedAsync(formData, json, "TaskAddOrRemoveUserToGroupChat");
                return (400, dataError);
            }
            catch (Exception e)
            {
                ApiTraceLogger.LogException(e, "TaskAddOrRemoveUserToGroupChat", "Join_Or_Leave_GroupChat_Expression", 590);
                // The returned message carries only the exception text after the prefix; the
                // method name goes to LogException instead.
                return (404, "Error code: " + e.Message);
            }
        }
    }
}
