/*
 * Creates a group chat by posting the group name and member ids, choosing between two request
 * shapes by whether an avatar path is given. With a path, the string fields and the file are
 * packed into a multipart body sent with an X-Requested-With header; without one, the same fields
 * go as a URL-encoded form. Both branches post to GroupChatUrl with Current.AccessToken appended.
 * A body status of 200 returns 200 with a CreateGroupChatObject, any other status returns 400 with
 * an ErrorObject after tracing, and any exception returns 404 with a message.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Threading.Tasks;
using System.Collections.Generic;
using InAppBilling.InAppCore;
using static GaldaLia.InitializeWoWonder;
using MimeTypes;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.GroupChat;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class GroupChat
        {
            /// <summary>
            /// An empty or omitted pathAvatar selects the URL-encoded branch; any non-empty value
            /// is treated as a local file path and opened.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> CreateGroupChatAsync(string groupName, string userIds, string pathAvatar = "")
            {
                try
                {                                    
                    if (!ApiTraceLogger.LicenseState.IsValid)
                    {
                        // Error texts come from ApiUtilities.BinaryD with a key string; either
                        // throw lands in the catch below and yields 404.
                        throw new Exception(ApiUtilities.BinaryD("ErrorNetworkConnection"));
                    }

                    if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))                        
                    {
                        throw new Exception(ApiUtilities.BinaryD("ErrorNetworkCredentials"));
                    }

                    // The list is built once and used by both branches, as multipart string parts
                    // or as the URL-encoded form; userIds is sent under lng_id unchanged.
                    var dictionary = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("user_id", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("s", Current.AccessToken),
                        new KeyValuePair<string, string>("group_name", groupName),
                        new KeyValuePair<string, string>("lng_id", userIds),
                    };

                    if (!string.IsNullOrEmpty(pathAvatar))
                    { 
                        var fileStream = File.OpenRead(pathAvatar);
                        // The file name is the text after the last backslash and the extension is
                        // the text after the last dot, so "C:\pics\me.png" gives "me.png" and
                        // "png". A path with no dot passes the whole path to the MIME lookup.
                        var fileName = pathAvatar.Split('\\').Last();
                        var mimeType = MimeTypeMap.GetMimeType(pathAvatar.Split('.').Last());

                        var content = new StreamContent(fileStream);
                        content.Headers.ContentType = new MediaTypeHeaderValue(mimeType);
                        content.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                        {
                            Name = "avatar",
                            FileName = fileName
                        };

                        // A fresh GUID string serves as the multipart boundary, and the file part
                        // named avatar is added after all the string fields.
                        var guid = Guid.NewGuid();
                        var multipartContent = new MultipartFormDataContent(guid.ToString());
                        foreach (KeyValuePair<string, string> subValue in dictionary)
                        {
                            multipartContent.Add(new StringContent(subValue.Value), subValue.Key);
                        }
                        multipartContent.Add(content);
                         
                        var request = new HttpRequestMessage()
                        {
                            RequestUri = new Uri(ApiEndpoints.GroupChatUrl + Current.AccessToken),
                            Method = HttpMethod.Post,
                            Content = multipartContent
                        };
                        request.Headers.Add("X-Requested-With", new[] { Methods.AppData.ApiLangKey });

                        var respond = await ApiResponseParser.ExecuteWithRetry(ApiResponseParser.Client.SendAsync(request), 4);

                        var json = await respond.Content.ReadAsStringAsync();
                        var dataObject = JsonConvert.DeserializeObject<CreateGroupChatObject>(json);
                        if (dataObject?.Status == 200)
                        {
                            return (200, dataObject);
                        }
                        var error = JsonConvert.DeserializeObject<ErrorObject>(json);
                        await ApiTraceLogger.SendMultipartAsync(multipartContent, json, MethodBase.GetCurrentMethod()?.Name);
                        return (400, error);
                    }
                    else
                    { 
                        var contentString = new FormUrlEncodedContent(dictionary);
                         
                        var respond = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.GroupChatUrl + Current.AccessToken, contentString), 4);

                        var json = await respond.Content.ReadAsStringAsync();
                         
                        var dataObject = JsonConvert.DeserializeObject<CreateGroupChatObject>(json);
                        if (dataObject?.Status == 200)
                        {
                            return (200, dataObject);
                        }
                        var error = JsonConvert.DeserializeObject<ErrorObject>(json);
                        await ApiTraceLogger.SendFormUrlEncodedAsync(contentString, json, MethodBase.GetCurrentMethod()?.Name);
                        return (400, error);
                    } 
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    // The 404 message is a fixed prefix plus the exception text, unlike the 400
                    // path, which returns a parsed ErrorObject.
                    return (404, $"Error WoWonderTools.CatchExceptions: {e.Message}");
                }
            }
        }
    }
}
