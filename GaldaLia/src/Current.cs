/*
 * Holds the shared access token and the article endpoint paths, and fetches the site settings.
 * GetSettingsAsync checks the licence state and a stored setting, then posts a one-field form to
 * an address ending in AccessToken, with retries. It parses the answer and reports 200 with the
 * settings, 400 with an error object, or 404 with a message when anything throws. AccessToken
 * should be set before any request, because both the settings address and every endpoint path end
 * with the token value.
 */
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;

// ReSharper disable PossibleNullReferenceException

namespace GaldaLia
{
    public static class Current
    {
        /// <summary>
        /// Shared by every request; if it is null, concatenating it onto a path adds nothing, so
        /// the token parameter goes out empty.
        /// </summary>
        public static string AccessToken { get; set; }

        /// <summary>
        /// Reads AccessToken directly, so it always matches it and never holds a value of its own.
        /// </summary>
        public static string SessionCode => AccessToken;

        /// <summary>
        /// The localized text is read from the application context on each access and is never
        /// cached.
        /// </summary>
        internal static string ConnectionException => Android.App.Application.Context.GetText(Resource.String.Lbl_Check_Your_Network_Connection);

        internal static string AccessTokenException => Android.App.Application.Context.GetText(Resource.String.Lbl_Error_AccessToken);

        /// <summary>
        /// The error object of the last error answer.
        /// </summary>
        public static ErrorObject ErrorObject { get; set; }

        /// <summary>
        /// The API client as the article requests name it: the paths they add to the site address, and a post through ApiResponseParser.Client that hands back the answer or the exception.
        /// </summary>
        internal static class Client
        {
            internal const bool ConfigureAwaitFalse = false;

            /// <summary>
            /// Each path ends in the token query key, so callers add the site address before it and
            /// the token after it.
            /// </summary>
            internal const string GetArticles = "/api/articles?access_token=";
            internal const string GetBlogById = "/api/get-article-by-id?access_token=";
            internal const string GetArticleComments = "/api/get-article-comments?access_token=";
            internal const string GetCommentReplies = "/api/get-comments-replies?access_token=";
            internal const string CreateArticleComment = "/api/create-article-comment?access_token=";
            internal const string CreateArticleReplyComment = "/api/create-article-reply-comment?access_token=";
            internal const string DeleteArticleComment = "/api/article-manage-comment?access_token=";
            internal const string ArticleCommentLikes = "/api/article-like-comment?access_token=";
            internal const string ArticleCommentDislikes = "/api/article-dislike-comment?access_token=";
            internal const string ReactionArticle = "/api/article-comment-reaction?access_token=";

            internal static class _client
            {
                /// <summary>
                /// Failures, cancellation included, come back as the second item with a null
                /// response, so callers test the tuple instead of catching.
                /// </summary>
                internal static async Task<(HttpResponseMessage, System.Exception)> PostAsync(string url, HttpContent content)
                {
                    try
                    {
                        return (await ApiResponseParser.Client.PostAsync(url, content), null);
                    }
                    catch (System.Exception exception)
                    {
                        return (null, exception);
                    }
                }
            }

            /// <summary>
            /// Only the form content and label are passed on, with no response text, unlike the
            /// logging in GetSettingsAsync.
            /// </summary>
            internal static Task RequestsCatchCodesAsync(string label, FormUrlEncodedContent content) => ApiTraceLogger.SendFormUrlEncodedAsync(content, label);
        }

        /// <summary>
        /// The site setting of the accepted licence, as the message requests check it.
        /// </summary>
        public static string Lang => InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey);

        public static Android.Content.Context Context => Android.App.Application.Context;

        /// <summary>
        /// This method retrieves the website's settings.
        /// </summary>
        public static async Task<(int respond, object respondObject)> GetSettingsAsync()
        {
            try
            {
                // This runs before any network call; the exception it throws is caught below and
                // ends in a 404 result.
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new System.Exception(InitializeWoWonder.Billing.BinaryD(ResourceStringDecoder.GetString2("", 62192)));

                // A null or empty stored setting stops the request in the same way.
                if (string.IsNullOrEmpty(InitializeWoWonder.Billing.GetSetting(LicenseKeys.AccessTokenKey)))
                    throw new System.Exception(InitializeWoWonder.Billing.BinaryD(ResourceStringDecoder.GetString2("", 63544)));

                var formContent = new FormUrlEncodedContent(new[]
                {
                    new System.Collections.Generic.KeyValuePair<string, string>("data", InitializeWoWonder.Billing.GetToken(LicenseKeys.AccessTokenKey)),
                });

                // The lambda starts a new post each time it is invoked, reusing the same form
                // content and the address LookupText41 plus AccessToken.
                var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.Options.LookupText41 + AccessToken, formContent), 4);
                var respond = await response.Content.ReadAsStringAsync();

                // Parsing that yields null fails the status test and falls through to the error
                // path; text that is not valid JSON throws and ends in 404.
                var getSiteSettingsObject = JsonConvert.DeserializeObject<GetSiteSettingsObject>(respond);
                if (getSiteSettingsObject?.Status == 200)
                {
                    // The licence is checked again after the answer, so a state that changed
                    // during the call gives 404 instead of 200.
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new System.Exception(InitializeWoWonder.Billing.BinaryD(ResourceStringDecoder.GetString2("", 62192)));

                    return (200, getSiteSettingsObject);
                }

                // Current.ErrorObject is not set here; the parsed error is only returned, after
                // the form and raw answer are logged.
                var errorObject = JsonConvert.DeserializeObject<ErrorObject>(respond);
                await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "GetSettingsAsync");
                return (400, errorObject);
            }
            catch (System.Exception exception)
            {
                // Network failures, thrown licence checks and parse errors all end here, and the
                // exception message is appended to the returned text.
                ApiTraceLogger.LogException(exception, "GetSettingsAsync", ResourceStringDecoder.GetString2("", 61915), 54);
                return (404, ResourceStringDecoder.GetString2("", 61543) + exception.Message);
            }
        }
    }
}
