/*
 * Sends comment writes to the server: AddComment posts a new comment with optional media, and
 * ReactionComment posts a reaction on a comment. Both run the same path. They check
 * ApiTraceLogger.LicenseState and the stored access-token setting, build a form of key/value
 * pairs, and POST it through ApiResponseParser.ExecuteWithRetry to an endpoint URL ending in
 * Current.AccessToken. The caller gets 200 with the parsed reply, 400 with an ErrorObject after
 * the form and reply are traced, or 404 with a message string when anything throws.
 */
using Android.App;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using InitializeBriteRio = GaldaLia.InitializeWoWonder;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using GaldaLia.Classes.Comments;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Posts;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Comment
        {
            //####### Add New Comment #######
            public static async Task<(int apiStatus, dynamic respond)> AddComment(string postId, string text, string type = null, string textSticker = null, string mediaType = null, string mediaFilenames = null)
            {
                // Every failure inside this block ends in the catch and comes back as status 404,
                // including both guard throws, a network error and malformed JSON, so callers only
                // need to branch on 200, 400 and 404.
                try
                {
                    // The login guard runs before any token is read. When it fails, the thrown
                    // message is the localized internet-connection text, which the catch then
                    // appends after the network-error prefix.
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn) throw new Exception(Application.Context.GetText(Resource.String.Lbl_CheckYourInternetConnection));

                    // The token setting is checked with GetSetting, while user_id below is filled
                    // through GetToken with the same key. An empty setting throws here and ends as
                    // a 404 result.
                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(Application.Context.GetText(Resource.String.Lbl_Error_AccessToken));

                    // type and text_sticker stay in the list even when their arguments keep the
                    // null default. Media keys are added only by the switch below.
                    var values = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("user_id", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("post_id", postId),
                        new KeyValuePair<string, string>("text", text),
                        new KeyValuePair<string, string>("type", type),
                        new KeyValuePair<string, string>("text_sticker", textSticker),
                    };
                    // mediaType chooses which single form key carries mediaFilenames. Example:
                    // mediaType "insert_gif" with mediaFilenames "a.gif" adds comment_giphy=a.gif.
                    // A null or unrecognised mediaType matches no case, so only the base fields
                    // are sent.
                    switch (mediaType)
                    {
                        case "insert":
                        {
                            // Each case skips its key when mediaFilenames is null, empty or
                            // whitespace, so a chosen media type without a file name sends no
                            // media field.
                            if (!string.IsNullOrWhiteSpace(mediaFilenames)) values.Add(new KeyValuePair<string, string>("comment_media", mediaFilenames));
                            break;
                        }
                        case "insert_gif":
                        {
                            if (!string.IsNullOrWhiteSpace(mediaFilenames)) values.Add(new KeyValuePair<string, string>("comment_giphy", mediaFilenames));
                            break;
                        }
                        case "insert_sticker":
                        {
                            if (!string.IsNullOrWhiteSpace(mediaFilenames)) values.Add(new KeyValuePair<string, string>("comment_sticker", mediaFilenames));
                            break;
                        }
                        case "insert_record":
                        {
                            if (!string.IsNullOrWhiteSpace(mediaFilenames)) values.Add(new KeyValuePair<string, string>("comment_record", mediaFilenames));
                            break;
                        }
                        case "insert_file":
                        {
                            if (!string.IsNullOrWhiteSpace(mediaFilenames)) values.Add(new KeyValuePair<string, string>("comment_file", mediaFilenames));
                            break;
                        }
                        case "insert_other":
                        {
                            if (!string.IsNullOrWhiteSpace(mediaFilenames)) values.Add(new KeyValuePair<string, string>("comment_other", mediaFilenames));
                            break;
                        }
                    }
                    
                    var formContent = new FormUrlEncodedContent(values);
                    // The request is built inside a lambda so ExecuteWithRetry can call PostAsync
                    // again for each attempt. 4 is passed alongside that factory.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.AddCommentApi + Current.AccessToken, formContent), 4);
                    var json = await response.Content.ReadAsStringAsync();
                    // A null deserialization result fails the status check and falls through to
                    // the error branch.
                    var data = JsonConvert.DeserializeObject<PostReactionsObject>(json);  
                    if (data?.Status == 200)
                    {
                        // Login state is checked again after a 200 reply. If it no longer holds,
                        // the throw turns the success into a 404 through the catch.
                        if (!ApiTraceLogger.LicenseState.IsLoggedIn) throw new Exception(Application.Context.GetText(Resource.String.Lbl_CheckYourInternetConnection));
                        return (200, data);
                    }
                    else
                    {
                        // The same body is parsed a second time as ErrorObject, so the caller gets
                        // the server's error fields instead of the PostReactionsObject view.
                        var error = JsonConvert.DeserializeObject<ErrorObject>(json);  
                        // The sent form and raw reply are handed to the trace logger under the
                        // Add_Comment label before 400 is returned.
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, json, "Add_Comment");
                        return (400, error);
                    }

                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception, "Add_Comment", "E00796", 576);
                    // The message is the localized network-connection text, a space, then the
                    // exception message. For example, if the token guard threw, the connection
                    // text is followed by the access-token error.
                    return (404, Application.Context.GetText(Resource.String.Lbl_Check_Your_Network_Connection) + " " + exception.Message);
                }
            }
            
            //##### Add reactions comment ###### 
            public static async Task<(int apiStatus, dynamic respond)> ReactionComment(string postId, string commentId, string reaction, string mediaFilenames = null)
            {
                // Uses the same guard, retry and status flow as AddComment, but posts to
                // LikeCommentApi and parses success as CommentObject.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn) throw new Exception(Application.Context.GetText(Resource.String.Lbl_CheckYourInternetConnection));

                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(Application.Context.GetText(Resource.String.Lbl_Error_AccessToken));

                    var values = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("user_id", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("post_id", postId),
                        new KeyValuePair<string, string>("comment_id", commentId),
                        new KeyValuePair<string, string>("reaction", reaction)
                    };

                    // The switch compares postId itself with two page names. On a match,
                    // mediaFilenames is sent as the value of is_comment_reaction or
                    // is_reply_reaction. For any other postId, neither key is added.
                    switch (postId)
                    {
                        case "Comments_page":
                        {
                            values.Add(new KeyValuePair<string, string>("is_comment_reaction", mediaFilenames));
                            break;
                        }
                        case "Comments_Replies_page":
                        {
                            values.Add(new KeyValuePair<string, string>("is_reply_reaction", mediaFilenames));
                            break;
                        }
                    }
                    
                    var formContent = new FormUrlEncodedContent(values);
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.LikeCommentApi + Current.AccessToken, formContent), 4);
                    var output = await response.Content.ReadAsStringAsync();
                    var data = JsonConvert.DeserializeObject<CommentObject>(output);
                    // Unlike AddComment, there is no second login check after a 200 reply.
                    if (data?.Status == 200)
                    {
                        return (200, data);
                    }
                    else
                    {
                        var error = JsonConvert.DeserializeObject<ErrorObject>(output);  
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, output, "Like_Comment");
                        return (400, error);
                    }
                }
                catch (Exception exception)
                {
                    // Logged under the Like_Comment tag, and the 404 text is built the same way as
                    // in AddComment.
                    ApiTraceLogger.LogException(exception, "Like_Comment", "E00798", 77);
                    return (404, Application.Context.GetText(Resource.String.Lbl_Check_Your_Network_Connection) + " " + exception.Message);
                }
            }

        }
    }
}
