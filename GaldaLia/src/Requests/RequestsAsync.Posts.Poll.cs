/*
 * Posts polls, live-comment checks and plain text posts to the API as form-encoded requests. Each
 * method checks the login state and the stored access token, and throws with the app's localized
 * InternetIsDisconnected string if either fails. Each puts the token value in the user_id field,
 * posts through ExecuteWithRetry with the current access token appended to the endpoint URL, and
 * deserializes the reply. A 200 status returns the typed object. Any other status parses an
 * ErrorObject, sends the form and reply to the trace logger, and returns 400. Any exception is
 * logged and returns 404 with its message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Polly;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Posts;
using static GaldaLia.InitializeWoWonder;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Posts
        {
            //==============================================================
            //============================ addPost  ========================

            public static async Task<(int apiStatus, object respond)> AddPoll(string body)
            {
                try
                {
                    // Both the login check and the token check throw the same disconnected-network
                    // text, so a caller sees that text whatever the cause.
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(WoWonderTools.GetNameFinal(Classes.InitApp.MainActivity.GetLocal.GetString(Resource.String.InternetIsDisconnected)));

                    if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(WoWonderTools.GetNameFinal(Classes.InitApp.MainActivity.GetLocal.GetString(Resource.String.InternetIsDisconnected)));

                    // The poll is sent as a single poll_text string, with the token value in
                    // user_id.
                    var postData = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("user_id", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("poll_text", body),
                    };

                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(postData);
                    var respond = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.PolePostUrl + Current.AccessToken, formContent), 4);
                    var sourceString = await respond.Content.ReadAsStringAsync();

                    var tsk = JsonConvert.DeserializeObject<AddPollPostObject>(sourceString);
                    // A null result or any other status falls through to the error path below.
                    if (tsk?.Status == 200)
                    {
                        return (200, tsk);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(sourceString);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, sourceString, nameof(AddPoll));
                    return (400, error);
                }
                catch (Exception e)
                {
                    // Only the exception is passed to the logger, with no tag or number as in the
                    // other request files.
                    ApiTraceLogger.LogException(e);
                    return (404, e.Message);
                }
            }

            /// <summary>
            /// This overload takes seven strings, which separates it from the two-argument
            /// CheckCommentsLive in the same partial class. It posts to the WatchAdsUrl endpoint.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> CheckCommentsLive(string kind, string text, string target, string owner, string page4, string query, string filter)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(WoWonderTools.GetNameFinal(Classes.InitApp.MainActivity.GetLocal.GetString(Resource.String.InternetIsDisconnected)));

                    if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(WoWonderTools.GetNameFinal(Classes.InitApp.MainActivity.GetLocal.GetString(Resource.String.InternetIsDisconnected)));

                    // Arguments map to fields by position: kind goes to page, text to hash_id,
                    // target to live_comment and owner to k. text_sr is a fixed literal.
                    var postData = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("user_id", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("text_sr", "YOUR_TEXT_SR_KEY"),
                        new KeyValuePair<string, string>("page", kind),
                        new KeyValuePair<string, string>("hash_id", text),
                        new KeyValuePair<string, string>("live_comment", target),
                        new KeyValuePair<string, string>("k", owner),
                    };
                    // The three optional fields are considered only when kind is exactly "photo",
                    // and each is added only if non-empty. For example, kind "photo" with page4
                    // "", query "5" and filter null adds only user=5. With any other kind, page4,
                    // query and filter are ignored.
                    if (kind == "photo")
                    {
                        if (!string.IsNullOrEmpty(page4))
                            postData.Add(new KeyValuePair<string, string>("comment_id", page4));
                        if (!string.IsNullOrEmpty(query))
                            postData.Add(new KeyValuePair<string, string>("user", query));
                        if (!string.IsNullOrEmpty(filter))
                            postData.Add(new KeyValuePair<string, string>("album_id", filter));
                    }

                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(postData);
                    var respond = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.WatchAdsUrl + Current.AccessToken, formContent), 4);
                    var sourceString = await respond.Content.ReadAsStringAsync();

                    var liveObject = JsonConvert.DeserializeObject<CheckCommentsLiveObject>(sourceString);
                    // The same null-safe 200 check decides success as in AddPoll.
                    if (liveObject?.Status == 200)
                    {
                        return (200, liveObject);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(sourceString);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, sourceString, nameof(CheckCommentsLive));
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    return (404, e.Message);
                }
            }

            public static async Task<(int apiStatus, object respond)> AddPost(string text)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(WoWonderTools.GetNameFinal(Classes.InitApp.MainActivity.GetLocal.GetString(Resource.String.InternetIsDisconnected)));

                    if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(WoWonderTools.GetNameFinal(Classes.InitApp.MainActivity.GetLocal.GetString(Resource.String.InternetIsDisconnected)));

                    // postPrivacy is always "0". Only the text varies between calls.
                    var postData = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("user_id", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("postPrivacy", "0"),
                        new KeyValuePair<string, string>("postText", text),
                    };

                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(postData);
                    var respond = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.PostsUrl + Current.AccessToken, formContent), 4);
                    var sourceString = await respond.Content.ReadAsStringAsync();

                    var tsk = JsonConvert.DeserializeObject<AddPostObject>(sourceString);
                    // Success is judged by ApiStatus here, not by Status as in the other two
                    // methods.
                    if (tsk?.ApiStatus == 200)
                    {
                        return (200, tsk);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(sourceString);
                    // The trace is tagged with nameof(AddPost), so renaming the method changes the
                    // tag.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, sourceString, nameof(AddPost));
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    return (404, e.Message);
                }
            }
        }
    }
}
