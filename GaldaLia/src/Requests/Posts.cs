/*
 * Wraps three form-encoded POST calls for posts: pinning a post, acting on a post and sending post
 * text with four extra fields. Each method first checks ApiTraceLogger.LicenseState and the stored
 * access-token setting, then builds a form whose first field is the "hash" token and sends it
 * through ApiResponseParser.ExecuteWithRetry on the shared Client. Every outcome becomes an
 * (apiStatus, respond) tuple. 200 carries the parsed reply, 400 carries an ErrorObject and 404
 * carries an exception message, so callers branch on the integer rather than on exceptions.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Posts
        {
            /// <summary>
            /// Returns (200, MessageObject) when the reply's Status is 200, (400, ErrorObject) for
            /// any other parsed reply, and (404, " Error " plus the message) when anything throws.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> AddPinPost(string postId)
            {
                try
                {
                    // A failed check throws into the catch below, so it surfaces as a 404 tuple
                    // and no request is sent.
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(InitializeWoWonder.ApiEndpoints.ErrorNetwork));

                    // Only the setting's emptiness is tested here. The value actually sent is
                    // fetched separately through GetToken.
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(InitializeWoWonder.ApiEndpoints.ErrorList));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("hash", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("post_id", postId)
                    });

                    // The token travels twice: as the "hash" form field and appended to the
                    // endpoint URL.
                    HttpResponseMessage response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.SetPinPost + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    var data = JsonConvert.DeserializeObject<MessageObject>(respond);
                    // A body that deserializes to null, such as the JSON literal null, leaves data
                    // null and falls through to the 400 path. Malformed JSON throws instead and
                    // ends up as 404.
                    if (data?.Status == 200)
                    {
                        // The licence is checked again after a successful reply, so even a 200
                        // from the server can be returned as 404.
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(InitializeWoWonder.ApiEndpoints.ErrorNetwork));

                        return (200, data);
                    }

                    // The same body is parsed a second time as ErrorObject. The whole form,
                    // including the hash field, and the raw reply are passed to the trace logger
                    // before returning 400.
                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, InitializeWoWonder.ApiEndpoints.AddPinPost);
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, InitializeWoWonder.ApiEndpoints.AddPinPost, "Posts", 951);
                    return (404, " Error " + e.Message);
                }
            }
              
            /// <summary>
            /// Follows the same flow as AddPinPost, with PostActionsObject as the success type. It
            /// forwards type, reaction, target and data unchanged as form fields.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> PostAction(string postId, string type, string reaction, string target, string data)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(InitializeWoWonder.ApiEndpoints.ErrorNetwork));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(InitializeWoWonder.ApiEndpoints.ErrorList));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("hash", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("post_id", postId),
                        new KeyValuePair<string, string>("type", type),
                        new KeyValuePair<string, string>("reaction", reaction),
                        new KeyValuePair<string, string>("target", target),
                        new KeyValuePair<string, string>("data", data)
                    });

                    // The request goes to the LikePosts endpoint, while failures are traced and
                    // logged under the PostActions name.
                    HttpResponseMessage response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.LikePosts + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    var result = JsonConvert.DeserializeObject<PostActionsObject>(respond);

                    if (result?.Status == 200)
                    {
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(InitializeWoWonder.ApiEndpoints.ErrorNetwork));

                        return (200, result);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, InitializeWoWonder.ApiEndpoints.PostActions);
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, InitializeWoWonder.ApiEndpoints.PostActions, "Posts", 69);
                    return (404, " Error " + e.Message);
                }
            }

            /// <summary>
            /// Unlike the other two methods, this one does no status check or trace logging itself.
            /// How the response is interpreted is left entirely to PostResponseContext.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> SendPostData(string text, string field1, string field2, string field3, string field4)
            {
                try
                {
                    // The context is created before the licence check, so it exists even when the
                    // checks throw. It is used only after the request succeeds.
                    var context = new PostResponseContext();

                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(InitializeWoWonder.ApiEndpoints.ErrorNetwork));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(InitializeWoWonder.ApiEndpoints.ErrorList));

                    var formContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("hash", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("text", text),
                        new KeyValuePair<string, string>("field1", field1),
                        new KeyValuePair<string, string>("field2", field2),
                        new KeyValuePair<string, string>("field3", field3),
                        new KeyValuePair<string, string>("field4", field4)
                    });

                    // The HttpResponseMessage is stored on the context rather than read here.
                    context.Response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.SendPostDataUrl + Current.AccessToken, formContent), 4);
                    // Invoke runs on a thread-pool thread, and its tuple is returned as is. An
                    // exception thrown inside it is awaited here, so it reaches the catch below.
                    return await Task.Run(() => context.Invoke());
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "SendPostData", "Posts", 534);
                    // The message is returned without the " Error " prefix that the other two
                    // methods add.
                    return (404, e.Message);
                }
            }
        }
    }
}
