/*
 * Sends post-creation and post-deletion requests to the server as form-encoded POSTs and returns
 * each outcome as an (apiStatus, respond) tuple. Each method first checks the license state flag
 * and the stored access-token setting, and throws if either check fails, so the catch block turns
 * that failure into the same 404 result a network error gives. The token value travels in the form
 * field "s", and the current access token is appended to the endpoint URL. The HTTP response is
 * stored on a request object whose Invoke method, run on the thread pool, produces the returned
 * tuple.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Posts
        {
            public static async Task<(int apiStatus, object respond)> CreatePost(string postType, string title, string description, string url, string privacy, string category, string tags, string location)
            {
                try
                {
                    var request = new CreatePostRequest();

                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 63592)));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 60860)));

                    // These six pairs are always sent, even when an argument is empty, so the
                    // server always receives the type, title, description, url and privacy keys.
                    var fields = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("s", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 62351), postType),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 58545), title),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 58309), description),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 63234), url),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 62364), privacy),
                    };

                    // Category is only sent for one specific post type, and only when it is not
                    // exactly "". A null category is not equal to "", so it passes this check.
                    if (postType == ResourceStringDecoder.DecodeString("", 60944) && category != "")
                        fields.Add(new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 62364), category));

                    // Tags and location are each sent only when not exactly "". For example, tags
                    // "" with location "Paris" adds only the location pair.
                    if (tags != "")
                        fields.Add(new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 59719), tags));

                    if (location != "")
                        fields.Add(new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 60601), location));

                    // The content is built once and captured by the lambda, so ExecuteWithRetry
                    // calls PostAsync itself, receiving 4 as its second argument.
                    var formContent = new FormUrlEncodedContent(fields);
                    request.Response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.CreatePostUrl + Current.AccessToken, formContent), 4);
                    // Invoke reads the stored Response and builds the tuple. Awaiting Task.Run
                    // unwraps the task that Invoke returns.
                    return await Task.Run(() => request.Invoke());
                }
                catch (Exception e)
                {
                    // Every exception, including the license and token checks above, ends here and
                    // becomes (404, message). A caller cannot tell a local check failure from a
                    // transport failure by the status code alone.
                    ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 59860), ResourceStringDecoder.DecodeString("", 58882), 185);
                    return (404, e.Message);
                }
            }

            public static async Task<(int apiStatus, object respond)> DeletePost()
            {
                try
                {
                    var request = new DeletePostRequest();

                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 63347)));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 59839)));

                    // Only the token field is posted. No post identifier or other parameter goes
                    // into the body.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("s", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                    });
                    request.Response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.DeletePostUrl + Current.AccessToken, formContent), 4);
                    // The result comes from DeletePostRequest.Invoke, in the same way as in
                    // CreatePost.
                    return await Task.Run(() => request.Invoke());
                }
                catch (Exception e)
                {
                    // The failure is logged with its own tag and number, and the caller receives
                    // 404 with the bare exception message.
                    ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 59300), ResourceStringDecoder.DecodeString("", 61290), 283);
                    return (404, e.Message);
                }
            }
        }
    }
}
