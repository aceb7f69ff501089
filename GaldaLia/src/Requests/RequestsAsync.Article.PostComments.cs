/*
 * Builds three form-encoded POST requests against the article comments endpoint: fetching a page
 * of comments on a post, adding a comment, and fetching replies to a comment. Every method follows
 * one sequence. It checks the license state and the stored access-token setting, builds the form,
 * sends it through ApiResponseParser.ExecuteWithRetry, then deserializes the body. Results come
 * back as a code plus an object: 200 with a GetCommentsArticlesObject when the body carries Status
 * 200, 400 with an ErrorObject otherwise, and 404 with a message string when anything throws. The
 * three methods share one URL and differ only in their form fields.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using GaldaLia.Classes.Articles;
using GaldaLia.Classes.Global;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        #region Article

        public static partial class Article
        {
            /// <summary>
            /// Requests comments for postId; offset and limit are forwarded as raw strings with no
            /// parsing or range checks, so whatever the caller passes reaches the server unchanged.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> GetPostCommentAsync(string postId, string offset, string limit)
            {
                try
                {
                    // Both guards throw inside the try, so a failed license check or an empty
                    // token setting ends in the catch block and yields (404, message) instead of
                    // propagating to the caller.
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 58928)));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 62022)));

                    // The first field's key is a decoded resource string and its value is the
                    // stored token; page_type "post" is what separates this call from the replies
                    // call that posts to the same URL.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 57494), InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("page_type", "post"),
                        new KeyValuePair<string, string>("post_id", postId),
                        new KeyValuePair<string, string>("offset", offset),
                        new KeyValuePair<string, string>("limit", limit),
                    });

                    // The access token is concatenated straight onto ArticleCommentsUrl, so that
                    // URL has to end in whatever query prefix the server expects; 4 is passed to
                    // ExecuteWithRetry, which decides how the post is repeated.
                    HttpResponseMessage response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.ArticleCommentsUrl + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    // A body that is not valid JSON makes DeserializeObject throw and lands in the
                    // catch; a null result or any Status other than 200 falls through to the error
                    // path below.
                    var data = JsonConvert.DeserializeObject<GetCommentsArticlesObject>(respond);
                    if (data != null && data.Status == 200)
                        return (200, data);

                    // The same body is read again as an ErrorObject, which can be null if the body
                    // is the JSON literal null; the form and raw body are traced before returning
                    // 400.
                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, ResourceStringDecoder.DecodeString("", 62859));

                    return (400, error);
                }
                catch (Exception e)
                {
                    // The exception is logged under the same decoded label that the error trace
                    // above uses, and the returned text is a decoded prefix followed by the
                    // exception message.
                    ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 62859), ResourceStringDecoder.DecodeString("", 61039), 150);
                    return (404, ResourceStringDecoder.DecodeString("", 60017) + e.Message);
                }
            }

            /// <summary>
            /// Adds a comment; pageType defaults to "post" and is sent under a separately decoded
            /// key, alongside a fixed "page" field that is "post" whatever the argument is.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> PostCommentAsync(string postId, string text, string pageType = "post")
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 58349)));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 63522)));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 60747), InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("page", "post"),
                        new KeyValuePair<string, string>("post_id", postId),
                        new KeyValuePair<string, string>("text", text),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 63073), pageType)
                    });

                    // Posts to the same comments URL as the fetch methods and judges success by
                    // the same GetCommentsArticlesObject Status check, so the reply to a new
                    // comment only counts as 200 if it parses into that shape with Status 200.
                    HttpResponseMessage response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.ArticleCommentsUrl + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    var data = JsonConvert.DeserializeObject<GetCommentsArticlesObject>(respond);
                    if (data != null && data.Status == 200)
                        return (200, data);

                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, ResourceStringDecoder.DecodeString("", 61397));

                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 61397), ResourceStringDecoder.DecodeString("", 60727), 197);
                    return (404, ResourceStringDecoder.DecodeString("", 63548) + e.Message);
                }
            }

            /// <summary>
            /// Fetches replies under commentId; unlike the post fetch it sends comment_id instead
            /// of post_id and page_type "article", and builds the form from a List, which
            /// FormUrlEncodedContent accepts the same way as an array.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> GetArticleRepliesAsync(string commentId, string offset, string limit)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 63403)));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 60870)));

                    var formContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 57500), InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("comment_id", commentId),
                        new KeyValuePair<string, string>("offset", offset),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("page_type", "article")
                    });

                    HttpResponseMessage response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.ArticleCommentsUrl + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    var data = JsonConvert.DeserializeObject<GetCommentsArticlesObject>(respond);
                    if (data != null && data.Status == 200)
                        return (200, data);

                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, ResourceStringDecoder.DecodeString("", 60341));

                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 60341), ResourceStringDecoder.DecodeString("", 62459), 434);
                    return (404, ResourceStringDecoder.DecodeString("", 57710) + e.Message);
                }
            }
        }
        #endregion
    }
}
