/*
 * Wraps album and article endpoints as static async calls that each build a URL-encoded form, POST
 * it, and turn the outcome into an (apiStatus, respond) tuple instead of letting an exception
 * escape. The Article methods share one path: a connectivity check, a Current.AccessToken check, a
 * form led by InitializeWoWonder.ServerKey plus the call's own fields, a POST to WebsiteUrl +
 * endpoint + Current.AccessToken through Current.Client._client, then JSON parsing when the HTTP
 * status is OK. Callers read apiStatus first: 200 carries the typed object, 400 carries the
 * offline message or an ErrorObject, 404 carries a message built from a caught exception, and any
 * other value comes from ErrorCodes.CheckExceptionsAsync. Current.AccessToken must be set before
 * any call, since it is both checked and appended to every URL.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Articles;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.User;
using Client = GaldaLia.Current.Client;
using GetArticleCommentsObject = GaldaLia.Classes.Articles.GetCommentsArticlesObject;
using GetBlogByIdObject = GaldaLia.Classes.Articles.GetArticlesObject;
using GetCommentRepliesObject = GaldaLia.Classes.Articles.GetCommentsArticlesObject;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Album
        {
            /// <summary>
            /// Sends album title, description, privacy and the given accessToken, and returns
            /// whatever ResponseHolder.ParseResponseAsync produces. Unlike the Article calls, it
            /// checks ApiTraceLogger.LicenseState and the stored LicenseKeys.AccessTokenKey setting
            /// rather than connectivity and Current.AccessToken, and posts through
            /// ApiResponseParser.ExecuteWithRetry instead of Current.Client._client.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> GetAlbumsTaskAsync(string title, string description, string privacy, string accessToken)
            {
                try
                {
                    // The response is stored on this holder below and ParseResponseAsync is then
                    // invoked on the same instance, so the assignment must happen before the parse
                    // call.
                    var responseHolder = new ResponseHolder();

                    // An invalid license state throws rather than returning, so this case ends in
                    // the catch and the caller gets 404 with ErrorCodes404 followed by the
                    // NoWifiConnectFound text, not a 400.
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(ErrorCodes.NoWifiConnectFound);

                    // Three token sources are in play: this check reads GetSetting, the server_key
                    // field reads GetToken with the same key, and the URL appends
                    // Current.AccessToken; passing this check does not prove the other two are
                    // set.
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(ErrorCodes.ErrorCodes401);

                    // The access_token field is the method's argument, so it can differ from the
                    // Current.AccessToken appended to the URL.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("title", title),
                        new KeyValuePair<string, string>("description", description),
                        new KeyValuePair<string, string>("privacy", privacy),
                        new KeyValuePair<string, string>("access_token", accessToken),
                    });
                    // PostAsync is wrapped in a lambda, so ExecuteWithRetry decides when and how
                    // often it runs, and each run reuses the same formContent instance.
                    responseHolder.Response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.Albums + Current.AccessToken, formContent), 4);

                    // Task.Run executes ParseResponseAsync on the thread pool; its (int, object)
                    // result becomes this method's (apiStatus, respond) tuple unchanged.
                    return await Task.Run<(int, object)>(responseHolder.ParseResponseAsync);
                }
                catch (Exception e)
                {
                    // Any exception from the checks, the POST or the parse lands here; it is
                    // logged with the endpoint path and a method tag, then turned into a tuple so
                    // callers never see it thrown.
                    ApiTraceLogger.LogException(e, "/albums", "Album/GetAlbumsTask", 59);
                    // For example, a missing stored token yields (404, ErrorCodes404 + the
                    // ErrorCodes401 text).
                    return (404, ErrorCodes.ErrorCodes404 + e.Message);
                }
            }
        }

        public static partial class Article
        {
            /// <summary>
            /// Get articles
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> GetArticlesAsync(string limit = "15", string offset = "0", string category = "", string userId = "", string articleId = "")
            {
                // Every failure inside is converted to a tuple, so callers must branch on
                // apiStatus rather than catch.
                try
                {
                    // Being offline is reported without an exception as (400, NoWifiConnectFound),
                    // the same status a server-side error gets, so callers tell the two apart by
                    // respond.
                    if (!AppTools.CheckWifiOrMobileData())
                        return (400, ErrorCodes.NoWifiConnectFound);

                    // An empty token throws inside the try, so the caller receives 404 with
                    // ErrorCodes404 + the ErrorCodes401 text, not a 401 status.
                    if (string.IsNullOrEmpty(Current.AccessToken))
                        throw new Exception(ErrorCodes.ErrorCodes401);

                    // All fields are always sent; with the defaults the form is limit=15, offset=0
                    // and blank category, user_id and article_id, so unused filters go out as
                    // empty values rather than being omitted.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ServerKey),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("offset", offset),
                        new KeyValuePair<string, string>("category", category),
                        new KeyValuePair<string, string>("user_id", userId),
                        new KeyValuePair<string, string>("article_id", articleId),
                    });
                    // The client wrapper returns a pair: respond is the HTTP response and
                    // exception is handed to the default branch; ConfigureAwait takes
                    // Client.ConfigureAwaitFalse to choose the continuation context.
                    var (respond, exception) = await Current.Client._client.PostAsync(InitializeWoWonder.WebsiteUrl + Client.GetArticles + Current.AccessToken, formContent).ConfigureAwait(Client.ConfigureAwaitFalse);
                    // The null-conditional makes the switch value null when no response came back;
                    // null matches no case, so a missing response and every non-OK HTTP status
                    // both take the default branch.
                    switch (respond?.StatusCode)
                    {
                        case System.Net.HttpStatusCode.OK:
                            {
                                // The body is read only on HTTP OK; other statuses never have
                                // their content read here.
                                string json = await respond.Content.ReadAsStringAsync().ConfigureAwait(Client.ConfigureAwaitFalse);

                                // A body that is not valid JSON for GetArticlesObject makes
                                // DeserializeObject throw, which ends in the catch as 404.
                                var dataObjects = JsonConvert.DeserializeObject<GetArticlesObject>(json);
                                // Success is decided by the Status field inside the JSON, not by
                                // the HTTP code: an HTTP 200 whose body carries Status 400 takes
                                // the else branch, and so does a body that deserializes to null.
                                if (dataObjects?.Status == 200)
                                    return (200, dataObjects);
                                else
                                {
                                    // The same JSON is parsed a second time as ErrorObject so the
                                    // caller gets the server's error fields; a body that
                                    // deserialized to null gives null here too, so the result is
                                    // (400, null).
                                    var error = JsonConvert.DeserializeObject<ErrorObject>(json);
                                    // The endpoint path and raw body are reported before
                                    // returning; this is awaited inside the try, so an exception
                                    // from it also ends as 404.
                                    await Client.RequestsCatchCodesAsync("/articles | respond >> " + json, formContent);
                                    return (400, error);
                                }
                            }
                        default:
                            // CheckExceptionsAsync receives the wrapper's exception plus a method
                            // tag and its tuple is returned unchanged, so the status for network
                            // or HTTP failures is whatever it decides.
                            return await ErrorCodes.CheckExceptionsAsync(exception, "Article/GetArticles");
                    }
                }
                catch (Exception e)
                {
                    // Exceptions here are reported through Methods.DisplayReportResultTrack, not
                    // ApiTraceLogger as in the album call.
                    Methods.DisplayReportResultTrack(e);
                    return (404, ErrorCodes.ErrorCodes404 + e.Message);
                }
            }

            /// <summary>
            /// Get Blog By Id (Article)
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> GetBlogByIdAsync(string articleId)
            {
                // Same flow as GetArticlesAsync, differing only in the form fields, endpoint,
                // parse type and tags.
                try
                {
                    if (!AppTools.CheckWifiOrMobileData())
                        return (400, ErrorCodes.NoWifiConnectFound);

                    if (string.IsNullOrEmpty(Current.AccessToken))
                        throw new Exception(ErrorCodes.ErrorCodes401);

                    // Only server_key and article_id are sent; an empty articleId is not checked
                    // here and goes to the server as a blank value.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ServerKey),
                        new KeyValuePair<string, string>("article_id", articleId),
                    });
                    // Posts to Client.GetBlogById; the token is appended to the URL exactly as in
                    // the other calls.
                    var (respond, exception) = await Current.Client._client.PostAsync(InitializeWoWonder.WebsiteUrl + Client.GetBlogById + Current.AccessToken, formContent).ConfigureAwait(Client.ConfigureAwaitFalse);
                    // A null response or any non-OK status goes to the default branch and
                    // CheckExceptionsAsync.
                    switch (respond?.StatusCode)
                    {
                        case System.Net.HttpStatusCode.OK:
                            {
                                string json = await respond.Content.ReadAsStringAsync().ConfigureAwait(Client.ConfigureAwaitFalse);

                                // GetBlogByIdObject is an alias for GetArticlesObject, so a single
                                // article comes back in the same type GetArticlesAsync returns and
                                // can be read the same way.
                                var dataObjects = JsonConvert.DeserializeObject<GetBlogByIdObject>(json);
                                // The JSON Status field, not the HTTP status, decides between the
                                // success tuple and the error branch.
                                if (dataObjects?.Status == 200)
                                    return (200, dataObjects);
                                else
                                {
                                    var error = JsonConvert.DeserializeObject<ErrorObject>(json);
                                    await Client.RequestsCatchCodesAsync("/get-article-by-id | respond >> " + json, formContent);
                                    return (400, error);
                                }
                            }
                        default:
                            // The tag passed here identifies this method in whatever
                            // CheckExceptionsAsync reports.
                            return await ErrorCodes.CheckExceptionsAsync(exception, "Article/GetBlogById");
                    }
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (404, ErrorCodes.ErrorCodes404 + e.Message);
                }
            }

            /// <summary>
            /// Fetch article comments.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> GetCommentsAsync(string articleId, string limit, string offset)
            {
                // Offline returns 400; a missing token throws and returns 404.
                try
                {
                    if (!AppTools.CheckWifiOrMobileData())
                        return (400, ErrorCodes.NoWifiConnectFound);

                    if (string.IsNullOrEmpty(Current.AccessToken))
                        throw new Exception(ErrorCodes.ErrorCodes401);
                
                    // limit and offset have no defaults, so paging is entirely up to the caller.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ServerKey),
                        new KeyValuePair<string, string>("article_id", articleId),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("offset", offset)
                    });
                    // Posts to Client.GetArticleComments with the token appended.
                    var (respond, exception) = await Current.Client._client.PostAsync(InitializeWoWonder.WebsiteUrl + Client.GetArticleComments + Current.AccessToken, formContent).ConfigureAwait(Client.ConfigureAwaitFalse);
                    switch (respond?.StatusCode)
                    {
                        case System.Net.HttpStatusCode.OK:
                            {
                                string json = await respond.Content.ReadAsStringAsync().ConfigureAwait(Client.ConfigureAwaitFalse);

                                // GetArticleCommentsObject is an alias for
                                // GetCommentsArticlesObject, the same type GetReplyAsync,
                                // GetCommentsArticleAsync and GetReplyArticleCommentsAsync parse
                                // into.
                                var dataObjects = JsonConvert.DeserializeObject<GetArticleCommentsObject>(json);
                                if (dataObjects?.Status == 200)
                                    return (200, dataObjects);
                                else
                                {
                                    var error = JsonConvert.DeserializeObject<ErrorObject>(json);
                                    // The reported path lets this failure be told apart from the
                                    // other article calls in the collected reports.
                                    await Client.RequestsCatchCodesAsync("/get-article-comments | respond >> " + json, formContent);
                                    return (400, error);
                                }
                            }
                        default:
                            return await ErrorCodes.CheckExceptionsAsync(exception, "Article/GetComments");
                    }
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (404, ErrorCodes.ErrorCodes404 + e.Message);
                }
            }

            /// <summary>
            /// Get comments replies.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> GetReplyAsync(string commentId, string limit, string offset)
            {
                // Fetches replies under one comment; the flow matches GetCommentsAsync.
                try
                {
                    if (!AppTools.CheckWifiOrMobileData())
                        return (400, ErrorCodes.NoWifiConnectFound);

                    if (string.IsNullOrEmpty(Current.AccessToken))
                        throw new Exception(ErrorCodes.ErrorCodes401);

                    // Replies are requested by comment_id alone, with no article_id, unlike the
                    // create, delete, like and dislike calls.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ServerKey),
                        new KeyValuePair<string, string>("comment_id", commentId),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("offset", offset)
                    });
                    var (respond, exception) = await Current.Client._client.PostAsync(InitializeWoWonder.WebsiteUrl + Client.GetCommentReplies + Current.AccessToken, formContent).ConfigureAwait(Client.ConfigureAwaitFalse);
                    switch (respond?.StatusCode)
                    {
                        case System.Net.HttpStatusCode.OK:
                            {
                                string json = await respond.Content.ReadAsStringAsync().ConfigureAwait(Client.ConfigureAwaitFalse);

                                // GetCommentRepliesObject also aliases GetCommentsArticlesObject,
                                // so replies and top-level comments share one result type.
                                var dataObjects = JsonConvert.DeserializeObject<GetCommentRepliesObject>(json);
                                if (dataObjects?.Status == 200)
                                    return (200, dataObjects);
                                else
                                {
                                    var error = JsonConvert.DeserializeObject<ErrorObject>(json);
                                    await Client.RequestsCatchCodesAsync("/get-comments-replies | respond >> " + json, formContent);
                                    return (400, error);
                                }
                            }
                        default:
                            // The method tag is passed on so CheckExceptionsAsync can name this
                            // call.
                            return await ErrorCodes.CheckExceptionsAsync(exception, "Article/GetReply");
                    }
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (404, ErrorCodes.ErrorCodes404 + e.Message);
                }
            }

            /// <summary>
            /// Commenting on an article.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> CreateCommentsAsync(string articleId, string text)
            {
                // Offline gives 400 and a missing token gives 404, as in the read calls.
                try
                {
                    if (!AppTools.CheckWifiOrMobileData())
                        return (400, ErrorCodes.NoWifiConnectFound);

                    if (string.IsNullOrEmpty(Current.AccessToken))
                        throw new Exception(ErrorCodes.ErrorCodes401);
                    // Sends server_key, article_id and text; text is passed as given with no empty
                    // or length check, so rejecting an empty comment is left to the server.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ServerKey),
                        new KeyValuePair<string, string>("article_id", articleId),
                        new KeyValuePair<string, string>("text", text)
                    });
                    // Posts to Client.CreateArticleComment with the token appended.
                    var (respond, exception) = await Current.Client._client.PostAsync(InitializeWoWonder.WebsiteUrl + Client.CreateArticleComment + Current.AccessToken, formContent).ConfigureAwait(Client.ConfigureAwaitFalse);
                    switch (respond?.StatusCode)
                    {
                        case System.Net.HttpStatusCode.OK:
                            {
                                string json = await respond.Content.ReadAsStringAsync().ConfigureAwait(Client.ConfigureAwaitFalse);

                                // A created comment parses as CreateCommentsObject, whose Status
                                // field alone decides success.
                                var dataObjects = JsonConvert.DeserializeObject<CreateCommentsObject>(json);
                                if (dataObjects?.Status == 200)
                                    return (200, dataObjects);
                                else
                                {
                                    var error = JsonConvert.DeserializeObject<ErrorObject>(json);
                                    await Client.RequestsCatchCodesAsync("/create-article-comment | respond >> " + json, formContent);
                                    return (400, error);
                                }
                            }
                        default:
                            return await ErrorCodes.CheckExceptionsAsync(exception, "Article/CreateComments");
                    }
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (404, ErrorCodes.ErrorCodes404 + e.Message);
                }
            }

            /// <summary>
            /// Replying to an article comment.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> CreateReplyAsync(string articleId, string commentId, string text)
            {
                // Same flow as CreateCommentsAsync with one extra field.
                try
                {
                    if (!AppTools.CheckWifiOrMobileData())
                        return (400, ErrorCodes.NoWifiConnectFound);

                    if (string.IsNullOrEmpty(Current.AccessToken))
                        throw new Exception(ErrorCodes.ErrorCodes401);
                    
                    // Both article_id and comment_id are sent along with the reply text.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ServerKey),
                        new KeyValuePair<string, string>("article_id", articleId),
                        new KeyValuePair<string, string>("comment_id", commentId),
                        new KeyValuePair<string, string>("text", text)
                    });
                    var (respond, exception) = await Current.Client._client.PostAsync(InitializeWoWonder.WebsiteUrl + Client.CreateArticleReplyComment + Current.AccessToken, formContent).ConfigureAwait(Client.ConfigureAwaitFalse);
                    switch (respond?.StatusCode)
                    {
                        case System.Net.HttpStatusCode.OK:
                            {
                                string json = await respond.Content.ReadAsStringAsync().ConfigureAwait(Client.ConfigureAwaitFalse);

                                // The reply result parses as CreateCommentRepliesObject, a
                                // different type from CreateCommentsObject.
                                var dataObjects = JsonConvert.DeserializeObject<CreateCommentRepliesObject>(json);
                                if (dataObjects?.Status == 200)
                                    return (200, dataObjects);
                                else
                                {
                                    var error = JsonConvert.DeserializeObject<ErrorObject>(json);
                                    await Client.RequestsCatchCodesAsync("/create-article-reply-comment | respond >> " + json, formContent);
                                    return (400, error);
                                }
                            }
                        default:
                            return await ErrorCodes.CheckExceptionsAsync(exception, "Article/CreateReply");
                    }
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (404, ErrorCodes.ErrorCodes404 + e.Message);
                }
            }

            /// <summary>
            /// Delete article comment.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> DeleteCommentAsync(string articleId, string commentId, string type = "delete")
            {
                // Offline returns 400; a missing token returns 404.
                try
                {
                    if (!AppTools.CheckWifiOrMobileData())
                        return (400, ErrorCodes.NoWifiConnectFound);

                    if (string.IsNullOrEmpty(Current.AccessToken))
                        throw new Exception(ErrorCodes.ErrorCodes401);

                    // type defaults to "delete" and is sent without validation; any value the
                    // caller passes goes to the server unchanged.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ServerKey),
                        new KeyValuePair<string, string>("article_id", articleId),
                        new KeyValuePair<string, string>("comment_id", commentId),
                        new KeyValuePair<string, string>("type", type)
                    });
                    var (respond, exception) = await Current.Client._client.PostAsync(InitializeWoWonder.WebsiteUrl + Client.DeleteArticleComment + Current.AccessToken, formContent).ConfigureAwait(Client.ConfigureAwaitFalse);
                    switch (respond?.StatusCode)
                    {
                        case System.Net.HttpStatusCode.OK:
                            {
                                string json = await respond.Content.ReadAsStringAsync().ConfigureAwait(Client.ConfigureAwaitFalse);

                                // The result parses as CommentManagementObject; an HTTP 200 with a
                                // non-200 Status still takes the error branch.
                                var dataObjects = JsonConvert.DeserializeObject<CommentManagementObject>(json);
                                if (dataObjects?.Status == 200)
                                    return (200, dataObjects);
                                else
                                {
                                    var error = JsonConvert.DeserializeObject<ErrorObject>(json);
                                    await Client.RequestsCatchCodesAsync("/article-manage-comment | respond >> " + json, formContent);
                                    return (400, error);
                                }
                            }
                        default:
                            return await ErrorCodes.CheckExceptionsAsync(exception, "Article/DeleteComment");
                    }
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (404, ErrorCodes.ErrorCodes404 + e.Message);
                }
            }
            /// <summary>
            /// Like/Unlike article comment.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> LikeUnLikeCommentAsync(string articleId, string commentId, string type = "like")
            {
                // Same flow as DeleteCommentAsync, posting to Client.ArticleCommentLikes.
                try
                {
                    if (!AppTools.CheckWifiOrMobileData())
                        return (400, ErrorCodes.NoWifiConnectFound);

                    if (string.IsNullOrEmpty(Current.AccessToken))
                        throw new Exception(ErrorCodes.ErrorCodes401);
                    
                    // type defaults to "like" and is sent unchanged; what any other value does is
                    // decided by the server.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ServerKey),
                        new KeyValuePair<string, string>("article_id", articleId),
                        new KeyValuePair<string, string>("comment_id", commentId),
                        new KeyValuePair<string, string>("type", type)
                    });
                    var (respond, exception) = await Current.Client._client.PostAsync(InitializeWoWonder.WebsiteUrl + Client.ArticleCommentLikes + Current.AccessToken, formContent).ConfigureAwait(Client.ConfigureAwaitFalse);
                    switch (respond?.StatusCode)
                    {
                        case System.Net.HttpStatusCode.OK:
                            {
                                string json = await respond.Content.ReadAsStringAsync().ConfigureAwait(Client.ConfigureAwaitFalse);

                                // Like and dislike results share LikeDislikeCommentObject, so
                                // callers can handle both with one code path.
                                var dataObjects = JsonConvert.DeserializeObject<LikeDislikeCommentObject>(json);
                                if (dataObjects?.Status == 200)
                                    return (200, dataObjects);
                                else
                                {
                                    var error = JsonConvert.DeserializeObject<ErrorObject>(json);
                                    await Client.RequestsCatchCodesAsync("/article-like-comment | respond >> " + json, formContent);
                                    return (400, error);
                                }
                            }
                        default:
                            return await ErrorCodes.CheckExceptionsAsync(exception, "Article/LikeUnLikeComment");
                    }
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (404, ErrorCodes.ErrorCodes404 + e.Message);
                }
            }

            /// <summary>
            /// Dislike/Undislike article comment.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> DisLikeUnDisLikeCommentAsync(string articleId, string commentId, string type = "dislike")
            {
                // Same flow as LikeUnLikeCommentAsync, posting to Client.ArticleCommentDislikes
                // instead.
                try
                {
                    if (!AppTools.CheckWifiOrMobileData())
                        return (400, ErrorCodes.NoWifiConnectFound);

                    if (string.IsNullOrEmpty(Current.AccessToken))
                        throw new Exception(ErrorCodes.ErrorCodes401);
                    
                    // type defaults to "dislike" and, as in the like call, is sent without
                    // validation.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ServerKey),
                        new KeyValuePair<string, string>("article_id", articleId),
                        new KeyValuePair<string, string>("comment_id", commentId),
                        new KeyValuePair<string, string>("type", type)
                    });
                    var (respond, exception) = await Current.Client._client.PostAsync(InitializeWoWonder.WebsiteUrl + Client.ArticleCommentDislikes + Current.AccessToken, formContent).ConfigureAwait(Client.ConfigureAwaitFalse);
                    switch (respond?.StatusCode)
                    {
                        case System.Net.HttpStatusCode.OK:
                            {
                                string json = await respond.Content.ReadAsStringAsync().ConfigureAwait(Client.ConfigureAwaitFalse);

                                // Parses the same LikeDislikeCommentObject type as the like call.
                                var dataObjects = JsonConvert.DeserializeObject<LikeDislikeCommentObject>(json);
                                if (dataObjects?.Status == 200)
                                    return (200, dataObjects);
                                else
                                {
                                    var error = JsonConvert.DeserializeObject<ErrorObject>(json);
                                    await Client.RequestsCatchCodesAsync("/article-dislike-comment | respond >> " + json, formContent);
                                    return (400, error);
                                }
                            }
                        default:
                            return await ErrorCodes.CheckExceptionsAsync(exception, "Article/DisLikeUnDisLikeComment");
                    }
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (404, ErrorCodes.ErrorCodes404 + e.Message);
                }
            }

            /// <summary>
            /// Reactions on articles comment.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> ReactionCommentAsync(string articleId, string id, string reaction, string type = "like")
            {
                // Offline returns 400; a missing token returns 404.
                try
                {
                    if (!AppTools.CheckWifiOrMobileData())
                        return (400, ErrorCodes.NoWifiConnectFound);

                    if (string.IsNullOrEmpty(Current.AccessToken))
                        throw new Exception(ErrorCodes.ErrorCodes401);
                
                    // The target is sent under the key id rather than comment_id as in the other
                    // comment calls, with reaction and type passed as given and type defaulting to
                    // "like".
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ServerKey),
                        new KeyValuePair<string, string>("article_id", articleId),
                        new KeyValuePair<string, string>("id", id),
                        new KeyValuePair<string, string>("reaction", reaction),
                        new KeyValuePair<string, string>("type", type),
                    });
                    // Posts to Client.ReactionArticle with the token appended.
                    var (respond, exception) = await Current.Client._client.PostAsync(InitializeWoWonder.WebsiteUrl + Client.ReactionArticle + Current.AccessToken, formContent).ConfigureAwait(Client.ConfigureAwaitFalse);
                    switch (respond?.StatusCode)
                    {
                        case System.Net.HttpStatusCode.OK:
                            {
                                string json = await respond.Content.ReadAsStringAsync().ConfigureAwait(Client.ConfigureAwaitFalse);

                                // The result parses as CommentReactionObject; only a JSON Status
                                // of 200 counts as success.
                                var dataObjects = JsonConvert.DeserializeObject<CommentReactionObject>(json);
                                if (dataObjects?.Status == 200)
                                    return (200, dataObjects);
                                else
                                {
                                    var error = JsonConvert.DeserializeObject<ErrorObject>(json);
                                    await Client.RequestsCatchCodesAsync("/article-comment-reaction | respond >> " + json, formContent);
                                    return (400, error);
                                }
                            }
                        default:
                            return await ErrorCodes.CheckExceptionsAsync(exception, "Article/ReactionComment");
                    }
                }
                catch (Exception e)
                {
                    // As in every Article method, the exception is reported and converted to a 404
                    // tuple so nothing propagates to the caller.
                    Methods.DisplayReportResultTrack(e);
                    return (404, ErrorCodes.ErrorCodes404 + e.Message);
                }
            }
        }
    }
}
