/*
 * Wraps movie comment calls on a remote API as static async methods that each return a status code
 * paired with either a parsed response object or an error text. Each method first refuses to
 * proceed unless ApiTraceLogger.LicenseState is valid and an access-token setting exists. It then
 * builds a URL-encoded form whose type field selects the server action, posts it through
 * ApiResponseParser.ExecuteWithRetry to ApiEndpoints.BaseUrl plus Current.AccessToken, and parses
 * the reply body as JSON. A body whose Status is 200 yields 200; any other parsed body yields 400
 * with an ErrorObject after the form and reply go to ApiTraceLogger; any exception yields 404 with
 * "Error " and the message.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Movies;
using static GaldaLia.InitializeWoWonder;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    { 
        public static partial class Movies
        {
            //========================== Function ==========================

            /// <summary>
            ///     Get Comments Movies Async for this user using API v4
            /// </summary>
            /// <param name="movieId">The Movie ID </param>
            /// <param name="after_comment_id"></param>
            /// <param name="comment_limit"></param>
            public static async Task<(int apiStatus, object respond)> GetCommentsMoviesAsync(string movieId, string after_comment_id = "0", string comment_limit = "20")
            {
                // Everything sits inside one try block, so a failed precondition, a network fault
                // or an unparseable reply all end in the catch and come back as (404, "Error
                // ..."), never as an exception thrown to the caller.
                try
                {
                    // Both guards throw the same message built from code 105, so the returned text
                    // does not show whether the license state or the missing token setting stopped
                    // the request.
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(GetErrorResult.GetErrorMessage(105));

                    // Presence is tested with GetSetting, while the value sent in the form comes
                    // from GetToken; both are keyed by LicenseKeys.AccessTokenKey.
                    if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(GetErrorResult.GetErrorMessage(105));

                    // Paging values are passed through as strings without checks; with the
                    // defaults the form carries after_comment_id=0 and comment_limit=20.
                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "get_movie_comments"),
                        new KeyValuePair<string, string>("id", movieId),
                        new KeyValuePair<string, string>("after_comment_id", after_comment_id),
                        new KeyValuePair<string, string>("comment_limit", comment_limit)
                    });
                    // The same formContent instance is captured by the lambda given to
                    // ExecuteWithRetry, with 4 as its second argument, and is reused below for
                    // tracing.
                    var respond = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.BaseUrl + Current.AccessToken, formContent), 4);

                    var result = await respond.Content.ReadAsStringAsync();

                    // The null-conditional check sends both a body that parses to null and any
                    // Status other than 200 to the error path.
                    var author = JsonConvert.DeserializeObject<GetCommentsMoviesObject>(result);
                    if (author?.Status == 200)
                    {
                        return (200, author);
                    }

                    // The body is parsed a second time as ErrorObject; this line is reached only
                    // when the first parse succeeded, since invalid JSON already threw.
                    ErrorObject error = JsonConvert.DeserializeObject<ErrorObject>(result);
                    // Awaited before returning, so if the trace upload throws, the caller gets 404
                    // instead of 400.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, result);
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    // On this path respond is a plain string rather than a typed object, so
                    // callers must check apiStatus before casting it.
                    return (404, "Error " + e.Message);
                }
            }



            /// <summary>
            ///  Create Comments Movies Async for this user using API v4
            /// </summary>
            /// <param name="id">The Movie ID to which you wish to add a comment.</param>
            /// <param name="text"></param>
            /// <param name="file"></param>
            /// <param name="recordFile">Audio Record </param>
            public static async Task<(int apiStatus, object respond)> CreateCommentsMoviesAsync(string id, string text, string file = "",string recordFile = "")
            {
                // Same guard, post and parse sequence as GetCommentsMoviesAsync; only the form
                // fields and the success type TypeCodeObject differ.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(GetErrorResult.GetErrorMessage(105));

                    if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(GetErrorResult.GetErrorMessage(105));

                    // record is always sent, as an empty string when no recordFile is given, and
                    // text is sent exactly as passed.
                    List<KeyValuePair<string, string>> formList = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("access_token", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("id", id),
                        new KeyValuePair<string, string>("text", text),
                        new KeyValuePair<string, string>("record", recordFile),
                        new KeyValuePair<string, string>("type", "create_movie_comment")
                    };

                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(formList);
                    var respond = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.BaseUrl + Current.AccessToken, formContent), 4);

                    var result = await respond.Content.ReadAsStringAsync();

                    // Success is judged only by Status == 200 in the parsed body; the HTTP status
                    // of the response is never examined.
                    var data = JsonConvert.DeserializeObject<TypeCodeObject>(result);
                    if (data?.Status == 200)
                    {
                        return (200, data);
                    }

                    ErrorObject error = JsonConvert.DeserializeObject<ErrorObject>(result);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, result);
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    // Same 404 path as above; any exception, including a failed guard, ends here.
                    return (404, "Error " + e.Message);
                }
            }

        }
    }
}
