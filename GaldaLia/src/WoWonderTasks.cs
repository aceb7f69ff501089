/*
 * Sends post-related requests through one shared sender: post search, creating and deleting a live
 * stream, uploading its thumbnail, checking its comments and hiding a post. Each public method
 * names its endpoint and supplies a factory that builds the request body. SendAsync checks licence
 * validity and the stored setting, posts with retry, and hands the reply to PostResponseParser<T>
 * with the success type the caller expects. Failures come back as 404 with the exception message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using MimeTypes;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Posts;
using GaldaLia.Requests;
using static GaldaLia.InitializeWoWonder;

namespace GaldaLia
{
    /// <summary>
    /// The Posts requests that RequestsAsync.Posts hands on: post search, live posts, their comments and thumbnail, hiding a post.
    /// </summary>
    internal static class WoWonderTasks
    {
        internal static Task<(int, object)> SearchForPosts(string limit, string offset, string id, string searchQuery, string type) =>
            SendAsync<GetGlobalPostsObject>(ApiEndpoints.SearchPostsUrl, Form(("limit", limit), ("offset", offset), ("id", id), ("search_query", searchQuery), ("type", type)));

        internal static Task<(int, object)> CreateLiveAsync(string streamName) => SendAsync<AddPostObject>(ApiEndpoints.CreateLiveUrl, Form(("stream_name", streamName)));

        internal static Task<(int, object)> DeleteLiveAsync(string postId) => SendAsync<MessageObject>(ApiEndpoints.DeleteLiveUrl, Form(("post_id", postId)));

        /// <summary>
        /// The multipart body holds the stored token as server_key, the post id and the image. The
        /// image's content type comes from the text after the last dot of the path, so "a/b.jpg" is
        /// looked up as "jpg".
        /// </summary>
        internal static Task<(int, object)> CreateLiveThumbnailAsync(string postId, string pathImage) => SendAsync<MessageObject>(ApiEndpoints.LiveThumbnailUrl, () =>
        {
            // The file is opened inside the factory, so it is opened again each time the factory
            // runs; a missing path throws and ends as 404.
            var file = new StreamContent(File.OpenRead(pathImage));
            file.Headers.ContentType = new MediaTypeHeaderValue(MimeTypeMap.GetMimeType(pathImage.Split('.').LastOrDefault()));
            return new MultipartFormDataContent(Guid.NewGuid().ToString())
            {
                { new StringContent(ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)), "server_key" },
                { new StringContent(postId), "post_id" },
                { file, "thumb", Path.GetFileName(pathImage) }
            };
        });

        internal static Task<(int, object)> CheckCommentsLiveAsync(string postId, string page, string limit, string offset, string resourceId, string sid, string fileList) =>
            SendAsync<CheckCommentsLiveObject>(ApiEndpoints.LiveCommentsUrl, Form(("post_id", postId), ("page", page), ("limit", limit), ("offset", offset), ("resource_id", resourceId), ("sid", sid), ("file_list", fileList)));

        internal static Task<(int, object)> HidePostAsync(string postId) => SendAsync<MessageObject>(ApiEndpoints.HidePostUrl, Form(("post_id", postId)));

        /// <summary>
        /// Returns a factory rather than one body and places server_key before the given fields;
        /// each run of the factory makes a new FormUrlEncodedContent.
        /// </summary>
        private static Func<HttpContent> Form(params (string Key, string Value)[] fields) => () => new FormUrlEncodedContent(fields
            .Select(field => new KeyValuePair<string, string>(field.Key, field.Value))
            .Prepend(new KeyValuePair<string, string>("server_key", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey))));

        /// <summary>
        /// CallerMemberName supplies the name of the public method that called SendAsync, and that
        /// name labels the log entry on failure.
        /// </summary>
        private static async Task<(int, object)> SendAsync<T>(string endpoint, Func<HttpContent> content, [CallerMemberName] string callerName = "")
        {
            try
            {
                // An invalid licence or a missing setting throws before any request is made and so
                // ends as 404.
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception(Back);

                if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                    throw new Exception(Key);

                // content() is called inside the lambda, so the body is built at the moment each
                // post is made.
                var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(endpoint + Current.AccessToken, content()), 4);
                // PostResponseParser<T> reads the reply and its result is returned unchanged.
                return await new PostResponseParser<T> { Response = response }.Invoke();
            }
            catch (Exception e)
            {
                ApiTraceLogger.LogException(e, callerName);
                return (404, e.Message);
            }
        }
    }
}
