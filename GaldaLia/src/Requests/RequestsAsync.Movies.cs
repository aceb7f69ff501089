/*
 * Wraps the version-two movie endpoints: listing movies, paging comments and replies, posting
 * comments and replies, and deleting, liking or disliking a comment. Each method checks that the
 * license state reports a logged-in user and posts a URL-encoded form through
 * ApiResponseParser.ExecuteWithRetry. That form carries server_key and access_token, and the body
 * is parsed into a response type whose ApiStatus decides the outcome. The tuple holds 200 with the
 * parsed object, 400 with an ErrorObject after ApiTraceLogger records the form and reply, or 404
 * with the caught exception's message and stack trace joined. Delete, like and dislike share one
 * endpoint and differ only in the type field.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Movies;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Movies
        {
            //Get Movies 
            public static async Task<(int apiStatus, object respond)> GetMoviesAsync(string limit = "", string offset = "", string id = "", string genre = "", string country = "")
            {
                // Callers may leave out any argument; a left-out argument is still sent as a form
                // field with its default value.
                try
                {
                    // This file guards on IsLoggedIn, not the IsValid flag used by the older movie
                    // requests. Failing it throws SettingsSite.ErrorNotIsString into the catch
                    // below.
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(GaldaLia.SettingsSite.ErrorNotIsString);

                    // Only GetMoviesAsync also requires the stored access-token setting. The
                    // comment and reply methods below call GetToken without this check.
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new Exception(GaldaLia.SettingsSite.ErrorNotIsString);

                    // The session token is sent twice: once in the access_token field and once
                    // appended to the URL on the POST.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("access_token", Current.AccessToken),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("offset", offset),
                        new KeyValuePair<string, string>("id", id),
                        new KeyValuePair<string, string>("genre", genre),
                        new KeyValuePair<string, string>("country", country),
                    });

                    // The lambda creates a new PostAsync task each time ExecuteWithRetry invokes
                    // it. The encoded formContent is the same object on every invocation.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GetMoviesV2 + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    // If the body is empty, movies is null, movies?.ApiStatus is null, and the
                    // switch falls to default.
                    var movies = JsonConvert.DeserializeObject<MoviesObject>(respond);
                    switch (movies?.ApiStatus)
                    {
                        // Success depends only on the ApiStatus value in the body.
                        // response.StatusCode is never read, so an HTTP error whose body says 200
                        // still counts as success.
                        case 200:
                            return (200, movies);
                        default:
                            {
                                // The reply text is reparsed as an ErrorObject, which is null when
                                // the body was empty.
                                var errorObject = JsonConvert.DeserializeObject<ErrorObject>(respond);
                                // No method name is passed to the logger here, so the trace holds
                                // only the form and the reply text.
                                await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond);
                                return (400, errorObject);
                            }
                    }
                }
                catch (Exception e)
                {
                    // The exception is logged with no context. The caller receives text such as
                    // "timeout , StackTrace: at ..." with the full stack trace appended.
                    ApiTraceLogger.LogException(e);
                    return (404, e.Message + " , StackTrace: " + e.StackTrace);
                }
            }

            //Get Comments of a Movie
            public static async Task<(int apiStatus, object respond)> GetCommentsAsync(string movieId, string limit, string offset)
            {
                // Pages through one movie's comments. limit and offset are strings passed straight
                // to the server, with no parsing or range check here.
                try
                {
                    // Same guard and message as GetMoviesAsync. An unset stored key is not caught
                    // at this point.
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(GaldaLia.SettingsSite.ErrorNotIsString);

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("access_token", Current.AccessToken),
                        new KeyValuePair<string, string>("movie_id", movieId),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("offset", offset),
                    });

                    // get_movie_commentsV2 gets Current.AccessToken appended exactly like the
                    // other endpoints.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.get_movie_commentsV2 + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    // Comment pages parse into GetMovieCommentsObject, the same type
                    // CreateCommentsAsync uses for its reply, so callers cast both 200 results
                    // alike.
                    var commentsObject = JsonConvert.DeserializeObject<GetMovieCommentsObject>(respond);
                    switch (commentsObject?.ApiStatus)
                    {
                        case 200:
                            return (200, commentsObject);
                        default:
                            {
                                var errorObject = JsonConvert.DeserializeObject<ErrorObject>(respond);
                                await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond);
                                return (400, errorObject);
                            }
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    return (404, e.Message + " , StackTrace: " + e.StackTrace);
                }
            }

            //Get Reply from Movies commenter
            public static async Task<(int apiStatus, object respond)> GetReplyAsync(string commentId, string limit, string offset)
            {
                // Replies are looked up by comment_id alone, with no movie id, and paged by limit
                // and offset.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(GaldaLia.SettingsSite.ErrorNotIsString);

                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("access_token", Current.AccessToken),
                        new KeyValuePair<string, string>("comment_id", commentId),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("offset", offset),
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.get_movie_repliesV2 + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    // If the reply lacks the ApiStatus field, the property keeps its default,
                    // which is not 200, so the switch takes the error branch.
                    var result = JsonConvert.DeserializeObject<GetMovieRepliesObject>(respond);
                    switch (result?.ApiStatus)
                    {
                        case 200:
                            return (200, result);
                        default:
                            {
                                var errorObject = JsonConvert.DeserializeObject<ErrorObject>(respond);
                                await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond);
                                return (400, errorObject);
                            }
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    return (404, e.Message + " , StackTrace: " + e.StackTrace);
                }
            }

            //Create New Comment
            public static async Task<(int apiStatus, object respond)> CreateCommentsAsync(string movieId, string text)
            {
                // c_text is sent exactly as given. FormUrlEncodedContent does the URL encoding, so
                // callers pass raw text, not pre-escaped text.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(GaldaLia.SettingsSite.ErrorNotIsString);

                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("access_token", Current.AccessToken),
                        new KeyValuePair<string, string>("movie_id", movieId),
                        new KeyValuePair<string, string>("c_text", text),
                    });

                    // New comments go to their own create endpoint; the token is appended as in
                    // the other methods.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.create_movie_commentsV2 + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    // The reply is read as GetMovieCommentsObject, and a 200 result returns that
                    // object as is.
                    var editPostObject = JsonConvert.DeserializeObject<GetMovieCommentsObject>(respond);
                    switch (editPostObject?.ApiStatus)
                    {
                        case 200:
                            return (200, editPostObject);
                        default:
                            {
                                var errorObject = JsonConvert.DeserializeObject<ErrorObject>(respond);
                                await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond);
                                return (400, errorObject);
                            }
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    return (404, e.Message + " , StackTrace: " + e.StackTrace);
                }
            }

            //Create New Reply
            public static async Task<(int apiStatus, object respond)> CreateReplyAsync(string movieId, string commentId, string text)
            {
                // Needs both the movie id and the parent comment id, and sends the reply text in
                // c_text like a top-level comment.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(GaldaLia.SettingsSite.ErrorNotIsString);

                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("access_token", Current.AccessToken),
                        new KeyValuePair<string, string>("movie_id", movieId),
                        new KeyValuePair<string, string>("comment_id", commentId),
                        new KeyValuePair<string, string>("c_text", text),
                    });

                    // create_movie_repliesV2 receives the reply form; it is a different endpoint
                    // from the one CreateCommentsAsync posts to.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.create_movie_repliesV2 + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    // Here the shared variable name holds a CommentReply, and that type is what a
                    // 200 result returns.
                    var editPostObject = JsonConvert.DeserializeObject<CommentReply>(respond);

                    switch (editPostObject?.ApiStatus)
                    {
                        case 200:
                            return (200, editPostObject);
                        default:
                            {
                                var errorObject = JsonConvert.DeserializeObject<ErrorObject>(respond);
                                await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond);
                                return (400, errorObject);
                            }
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    return (404, e.Message + " , StackTrace: " + e.StackTrace);
                }
            }

            //Delete Comment
            public static async Task<(int apiStatus, object respond)> DeleteCommentAsync(string movieId, string commentId, string type = "delete")
            {
                // type defaults to delete but is sent as given, so any action string the caller
                // passes goes to the same manage endpoint.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(GaldaLia.SettingsSite.ErrorNotIsString);

                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("access_token", Current.AccessToken),
                        new KeyValuePair<string, string>("type", type),
                        new KeyValuePair<string, string>("movie_id", movieId),
                        new KeyValuePair<string, string>("comment_id", commentId)
                    });

                    // manage_movie_commentV2 is also the target of the like and dislike methods
                    // below. Only the type field tells the three actions apart.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.manage_movie_commentV2 + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    // All three manage actions parse their reply as AddToLikeObject, so callers
                    // handle one result type for delete, like and dislike.
                    var editPostObject = JsonConvert.DeserializeObject<AddToLikeObject>(respond);
                    switch (editPostObject?.ApiStatus)
                    {
                        case 200:
                            return (200, editPostObject);
                        default:
                            {
                                var errorObject = JsonConvert.DeserializeObject<ErrorObject>(respond);
                                await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond);
                                return (400, errorObject);
                            }
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    return (404, e.Message + " , StackTrace: " + e.StackTrace);
                }
            }

            //Like & UnLike Comment
            public static async Task<(int apiStatus, object respond)> LikeUnLikeCommentAsync(string movieId, string commentId, string type = "like")
            {
                // Defaults to type=like. Apart from that value, the form matches
                // DeleteCommentAsync field for field and in the same order.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(GaldaLia.SettingsSite.ErrorNotIsString);

                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("access_token", Current.AccessToken),
                        new KeyValuePair<string, string>("type", type),
                        new KeyValuePair<string, string>("movie_id", movieId),
                        new KeyValuePair<string, string>("comment_id", commentId)
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.manage_movie_commentV2 + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    // A 200 returns the AddToLikeObject unchanged; no like count or flag is
                    // updated locally.
                    var editPostObject = JsonConvert.DeserializeObject<AddToLikeObject>(respond);
                    switch (editPostObject?.ApiStatus)
                    {
                        case 200:
                            return (200, editPostObject);
                        default:
                            {
                                var errorObject = JsonConvert.DeserializeObject<ErrorObject>(respond);
                                await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond);
                                return (400, errorObject);
                            }
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    return (404, e.Message + " , StackTrace: " + e.StackTrace);
                }
            }

            //Dis Like & UnDis Like Comment
            public static async Task<(int apiStatus, object respond)> DisLikeUnDisLikeCommentAsync(string movieId, string commentId, string type = "dislike")
            {
                // No local state records whether the comment is already disliked. Each call sends
                // exactly one request with the given type, dislike by default.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(GaldaLia.SettingsSite.ErrorNotIsString);

                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("access_token", Current.AccessToken),
                        new KeyValuePair<string, string>("type", type),
                        new KeyValuePair<string, string>("movie_id", movieId),
                        new KeyValuePair<string, string>("comment_id", commentId)
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.manage_movie_commentV2 + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    // Parsed into AddToLikeObject like the other manage actions, and routed by its
                    // ApiStatus in the switch below.
                    var editPostObject = JsonConvert.DeserializeObject<AddToLikeObject>(respond);
                    switch (editPostObject?.ApiStatus)
                    {
                        case 200:
                            return (200, editPostObject);
                        default:
                            {
                                var errorObject = JsonConvert.DeserializeObject<ErrorObject>(respond);
                                await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond);
                                return (400, errorObject);
                            }
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    return (404, e.Message + " , StackTrace: " + e.StackTrace);
                }
            }
        }
    }
}
