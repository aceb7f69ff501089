/*
 * Adds, edits and replies to movie comments by posting form fields to the shared BaseUrl endpoint
 * with Current.AccessToken appended. The three methods differ only in their form fields and
 * response type. Each sends the token under server_key plus a type field, which is fixed to
 * comments or add_comment_replies for new items and chosen by the caller for edits. A body Status
 * of 200 returns the parsed object. Other replies are traced with the form under
 * Get_Movies_Comments and returned as a 400 ErrorObject, and thrown errors become 404.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Movies;
using Newtonsoft.Json;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Movies
        {
            //========================== Movies >> "Comments"  ================

            //Main Comments
            public static async Task<(int, object)> AddComment(string postId, string text)
            {
                // License and token checks throw inside the try so the catch reports them as 404,
                // the same as transport and parse failures.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Message_SomethingWentWrong"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Message_accessToken_null"));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "comments"),
                        new KeyValuePair<string, string>("post_id", postId),
                        new KeyValuePair<string, string>("text", text),
                    });

                    // All three methods post to BaseUrl; the lambda lets ExecuteWithRetry send the
                    // same content again on another attempt.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.BaseUrl + Current.AccessToken, formContent), 4);
                    var content = await response.Content.ReadAsStringAsync();
                    // New comments are read as GetCommentsMoviesObject. A null result, as from an
                    // empty body, takes the error branch because the null check fails before
                    // Status is read.
                    var respond = JsonConvert.DeserializeObject<GetCommentsMoviesObject>(content);
                    if (respond != null && respond?.Status == 200)
                        return (200, respond);
                    else
                    {
                        var error = JsonConvert.DeserializeObject<ErrorObject>(content);
                        // Every method here traces under the same Get_Movies_Comments label, so
                        // only the logged form fields tell the calls apart.
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, content, "Get_Movies_Comments");
                        return (400, error);
                    }
                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception, "Get_Movies_Comments", "AddCommentAPi", 202);
                    // The literal is joined to the exception text with no separator; for example,
                    // a message "Timeout" yields "Message_ConnectionServerFailedTimeout".
                    return (404, "Message_ConnectionServerFailed" + exception.Message);
                }
            }

            //Edit Comments
            public static async Task<(int, object)> EditComments(string type, string id, string text)
            {
                // Unlike the add methods, type and id come from the caller, and the reply is
                // parsed as a MessageObject rather than a GetCommentsMoviesObject.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Message_SomethingWentWrong"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Message_accessToken_null"));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", type),
                        new KeyValuePair<string, string>("id", id),
                        new KeyValuePair<string, string>("text", text),
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.BaseUrl + Current.AccessToken, formContent), 4);
                    var content = await response.Content.ReadAsStringAsync();
                    var respond = JsonConvert.DeserializeObject<MessageObject>(content);
                    if (respond?.Status == 200)
                        return (200, respond);
                    else
                    {
                        var error = JsonConvert.DeserializeObject<ErrorObject>(content);
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, content, "Get_Movies_Comments");
                        return (400, error);
                    }
                }
                catch (Exception exception)
                {
                    // LogException gets the shared label, a per-method name and a number; the name
                    // and the number differ in each of the three methods.
                    ApiTraceLogger.LogException(exception, "Get_Movies_Comments", "EditComments", 293);
                    return (404, "Message_ConnectionServerFailed" + exception.Message);
                }
            }

            //Main Reply Comments
            public static async Task<(int, object)> AddReplyComments(string postId, string commentId, string text)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Message_SomethingWentWrong"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Message_accessToken_null"));

                    // The reply form adds comment_id next to post_id. Both are forwarded without
                    // checks, so empty values reach the server as empty fields.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "add_comment_replies"),
                        new KeyValuePair<string, string>("post_id", postId),
                        new KeyValuePair<string, string>("comment_id", commentId),
                        new KeyValuePair<string, string>("text", text),
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.BaseUrl + Current.AccessToken, formContent), 4);
                    var content = await response.Content.ReadAsStringAsync();
                    // Parsed as GetCommentsMoviesObject like AddComment, with the same null check
                    // before the Status check.
                    var respond = JsonConvert.DeserializeObject<GetCommentsMoviesObject>(content);
                    if (respond != null && respond?.Status == 200)
                        return (200, respond);
                    else
                    {
                        var error = JsonConvert.DeserializeObject<ErrorObject>(content);
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, content, "Get_Movies_Comments");
                        return (400, error);
                    }
                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception, "Get_Movies_Comments", "AddReplyCommentsApi", 248);
                    return (404, "Message_ConnectionServerFailed" + exception.Message);
                }
            }
        }
    }
}
