/*
 * Three article comment calls that, unlike the Article methods in the other file, check
 * ApiTraceLogger.LicenseState and the stored access-token setting, post every request to
 * ApiEndpoints.PostArticles through ApiResponseParser.ExecuteWithRetry, and read the body without
 * looking at the HTTP status. Form keys, error messages and log tags are all produced at run time
 * by ResourceStringDecoder.DecodeString. Each returns (200, typed object) when the JSON Status is
 * 200, (400, ErrorObject) otherwise after sending the form and body to ApiTraceLogger, and (404,
 * decoded prefix + message) on any exception.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Articles;
using GaldaLia.Classes.Global;
using InitializeBriteRio = GaldaLia.InitializeWoWonder;

namespace GaldaLia.Requests;

public static partial class RequestsAsync
{
    public static partial class Article
    {
        //======================= Get Comments Article [Post Data] ==========================//

        public static async Task<(int apiStatus, object respond)> GetCommentsArticleAsync(string postId,
            string articleId)
        {
            // No connectivity check is made here; network failures surface through
            // ExecuteWithRetry or as exceptions caught below.
            try
            {
                // An invalid license state throws with a message built by BinaryD over a decoded
                // string; the catch turns it into a 404 tuple.
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 62670)));

                // An empty stored token throws in the same way, so it also ends as 404 rather than
                // a distinct status.
                if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                    throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 60256)));

                // The first pair carries GetToken(LicenseKeys.AccessTokenKey) and the second
                // pair's value is a fixed decoded string rather than an argument, followed by
                // postId and articleId.
                var formContent = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 60795), InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                    new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 60848), ResourceStringDecoder.DecodeString("", 57892)),
                    new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 60383), postId),
                    new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 58931), articleId),
                });

                // All three methods here post to the same PostArticles URL with
                // Current.AccessToken appended, so the requests differ only in their form fields.
                var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.PostArticles + Current.AccessToken, formContent), 4);
                // The body is read whatever the HTTP status, so an error status with a JSON body
                // still reaches the ErrorObject branch; a null response makes this line throw and
                // the call returns 404.
                var respond = await response.Content.ReadAsStringAsync();
                var json = JsonConvert.DeserializeObject<GetCommentsArticlesObject>(respond);
                // Success depends only on the JSON Status field; a body that deserializes to null
                // falls through to the error path.
                if (json?.Status == 200)
                    return (200, json);

                var error = JsonConvert.DeserializeObject<ErrorObject>(respond);

                // The same decoded tag is passed here and to LogException below, so both reports
                // name the same operation.
                await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, ResourceStringDecoder.DecodeString("", 60954));
                return (400, error);
            }
            catch (Exception e)
            {
                ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 60954), ResourceStringDecoder.DecodeString("", 58320), 242);
                return (404, ResourceStringDecoder.DecodeString("", 62711) + e.Message);
            }
        }

        //======================= Get Comments Article [Post Data] ==========================//

        public static async Task<(int apiStatus, object respond)> GetReplyArticleCommentsAsync(string postId,
            string commentArticleId, string offset)
        {
            try
            {
                // The checks and their failure results match GetCommentsArticleAsync.
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 63593)));

                if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                    throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 62851)));

                // Paging is by offset alone; unlike GetCommentsAsync, no limit field is sent.
                var formContent = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 59315), InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                    new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 58423), ResourceStringDecoder.DecodeString("", 58778)),
                    new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 58798), postId),
                    new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 61297), commentArticleId),
                    new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 60232), offset),
                });

                var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.PostArticles + Current.AccessToken, formContent), 4);
                var respond = await response.Content.ReadAsStringAsync();
                // Replies parse into GetCommentsArticlesObject, the same type as top-level
                // comments.
                var json = JsonConvert.DeserializeObject<GetCommentsArticlesObject>(respond);
                if (json?.Status == 200)
                    return (200, json);

                var error = JsonConvert.DeserializeObject<ErrorObject>(respond);

                await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, ResourceStringDecoder.DecodeString("", 60568));
                return (400, error);
            }
            catch (Exception e)
            {
                ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 60568), ResourceStringDecoder.DecodeString("", 60620), 289);
                return (404, ResourceStringDecoder.DecodeString("", 62563) + e.Message);
            }
        }


        //======================= add Comment [Post Data] ==========================//

        public static async Task<(int apiStatus, object respond)> AddCommentAsync(string type, string postId, string text)
        {
            try
            {
                // A license or token failure ends in the catch as 404, as in the two fetch calls.
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 63399)));

                if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                    throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 61738)));

                // The second pair's value is the type argument here, whereas the two fetch calls
                // send a fixed value in that position.
                var formContent = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 63063), InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                    new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 62578), type),
                    new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 57736), postId),
                    new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 62035), text),
                });

                var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.PostArticles + Current.AccessToken, formContent), 4);
                var respond = await response.Content.ReadAsStringAsync();
                // The result parses as MessageObject rather than a comment type, so a successful
                // call returns only what that object holds.
                var json = JsonConvert.DeserializeObject<MessageObject>(respond);
                if (json?.Status == 200)
                    return (200, json);

                var error = JsonConvert.DeserializeObject<ErrorObject>(respond);

                await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, ResourceStringDecoder.DecodeString("", 62881));
                return (400, error);
            }
            catch (Exception e)
            {
                ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 62881), ResourceStringDecoder.DecodeString("", 59691), 335);
                // The caller gets a decoded prefix followed by the exception message, with 404 as
                // the status.
                return (404, ResourceStringDecoder.DecodeString("", 59567) + e.Message);
            }
        }
    }
}
