/*
 * Sends post actions and story requests to the server's HTTP API and turns each reply into a
 * status code paired with a payload. Every method follows the same path: two login checks, then a
 * form body carrying server_key, then a POST through ApiResponseParser.ExecuteWithRetry to an
 * endpoint with Current.AccessToken appended, then deserialization of the reply text. A reply
 * whose Status is 200 gives (200, parsed object or raw JSON string). Any other reply is also
 * parsed as an ErrorObject, the request and reply go to ApiTraceLogger, and (400, error) is
 * returned. Exceptions inside each try come back as (404, message) instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Posts;
using GaldaLia.Classes.Story;
using MimeTypes;
using InitializeBriteRio = GaldaLia.InitializeWoWonder;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Posts
        {
            //########## Posts api's ##########

            public static async Task<(int apiStatus, object respond)> PostActions(string postId, string types, string reaction, string text)
            {
                try
                {
                    // Both checks must pass before any request is built: the license state must be
                    // valid and the stored access token setting must be non-empty. Either failure
                    // throws with a message passed through BinaryD, and the catch below returns
                    // that message as (404, message).
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD("You are not logged in"));
                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD("You are not logged in"));

                    // These four fields are sent for every action type; text is included whatever
                    // the type is.
                    var dictionary = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("server_key", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", types),
                        new KeyValuePair<string, string>("post_id", postId),
                        new KeyValuePair<string, string>("text", text),
                    };

                    // The reaction argument becomes a different field depending on the type. For
                    // example, types "react" with reaction "2" adds reaction=2, while "watch"
                    // sends the same value as video_time. Any other type adds nothing and reaction
                    // is dropped. Matching is case-sensitive.
                    switch (types)
                    {
                        case "watch":
                            dictionary.Add(new KeyValuePair<string, string>("video_time", reaction));
                            break;
                        case "share":
                            dictionary.Add(new KeyValuePair<string, string>("share_color", reaction));
                            break;
                        case "react":
                            dictionary.Add(new KeyValuePair<string, string>("reaction", reaction));
                            break;
                    }

                    var formContent = new FormUrlEncodedContent(dictionary);

                    // The same FormUrlEncodedContent instance is captured by the delegate, so each
                    // attempt ExecuteWithRetry makes posts that one content object.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.PostActions + Current.AccessToken, formContent), 4);
                    string respond = await response.Content.ReadAsStringAsync();

                    // The reply is read as SharePostToObject for every action type. If
                    // deserialization yields null, the null-conditional check is false and the
                    // error path runs. Malformed JSON throws and ends in the catch.
                    var dataParsed = JsonConvert.DeserializeObject<SharePostToObject>(respond);
                    
                    // Success is judged by the Status field inside the JSON body, not by the HTTP
                    // status code of the response.
                    if (dataParsed?.Status == 200)
                    {
                        return (200, dataParsed);
                    }
                    // The same reply text is parsed a second time as an ErrorObject, and the 400
                    // result carries whatever that yields, which may be null.
                    var dataError = JsonConvert.DeserializeObject<ErrorObject>(respond);

                    // Logging runs before returning so the trace holds the exact form fields sent
                    // together with the reply.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, nameof(Posts));
                    return (400, dataError);
                }
                catch (Exception e)
                {
                    // The exception is logged with the class and method names, and its message
                    // goes back unprefixed, unlike the Story methods, which prefix "Error ".
                    ApiTraceLogger.LogException(e, nameof(Posts), nameof(PostActions), 343);
                    return (404, e.Message);
                }
            }

        }

        public static partial class Story
        {
            /// <summary>
            /// Uploads a new story as multipart form data: text fields first, then the media file
            /// and, for videos, an optional local thumbnail. On success it returns (200,
            /// CreateStoryObject).
            /// </summary>
            public static async Task<(int apiStatus, Object respond)> CreateStoryAsync(string storyTitle, string storyDescription, string filePath, string fileType, string thumbnail)
            {
                try
                {

                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD("You are not logged in"));
                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD("You are not logged in"));

                    // A fresh GUID is the multipart boundary, so each request gets a distinct
                    // boundary string.
                    var guid = Guid.NewGuid();
                    var formContent = new MultipartFormDataContent(guid.ToString())
                        {
                            {new StringContent(InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)), "server_key"},
                            {new StringContent(storyTitle), "title"},
                            {new StringContent(storyDescription), "description"},
                            {new StringContent(fileType), "file_type"},
                        };

                        // The media part is optional; with no path, only the text fields are sent.
                        // File.OpenRead throws for a missing or unreadable path, which ends in the
                        // catch as (404, "Error ...").
                        if (!string.IsNullOrEmpty(filePath))
                        {
                            var fileStream = new StreamContent(File.OpenRead(filePath));
                            // The MIME type is looked up from the text after the last dot, so
                            // "C:\media\clip.mp4" gives "mp4". A path with no dot passes the whole
                            // path as the extension.
                            fileStream.Headers.ContentType = new MediaTypeHeaderValue(MimeTypeMap.GetMimeType(filePath.Split('.').LastOrDefault()));
                            // The file name is the last segment after splitting on backslash and
                            // then on slash, so both path styles reduce to a bare name:
                            // "/storage/pics/a.jpg" gives "a.jpg" and "C:\media\clip.mp4" gives
                            // "clip.mp4".
                            fileStream.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                            { Name = "file", FileName = filePath.Split('\\').LastOrDefault()?.Split('/').LastOrDefault() };
                            formContent.Add(fileStream);
                        }

                        // A thumbnail is attached only when it is non-empty, does not contain
                        // "http", and fileType is exactly "video". A value containing "http" is
                        // skipped instead of opened as a file, and image stories never send a
                        // thumbnail part.
                        if (!string.IsNullOrEmpty(thumbnail) && !thumbnail.Contains("http") && fileType == "video")
                        {
                            var fileStream = new StreamContent(File.OpenRead(thumbnail));
                            fileStream.Headers.ContentType = new MediaTypeHeaderValue(MimeTypeMap.GetMimeType(thumbnail.Split('.').LastOrDefault()));
                            fileStream.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                            { Name = "thumbnail", FileName = thumbnail.Split('\\').LastOrDefault()?.Split('/').LastOrDefault() };
                            formContent.Add(fileStream);
                        }

                        // The multipart content, including the open file streams, is captured by
                        // the delegate and passed to each attempt of the retry.
                        var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.StoryPost + Current.AccessToken, formContent), 4);
                        string respond = await response.Content.ReadAsStringAsync();

                        // On success the parsed CreateStoryObject is returned, not the raw text.
                        var dataParsed = JsonConvert.DeserializeObject<CreateStoryObject>(respond);
                        if (dataParsed?.Status == 200)
                        {
                            return (200, dataParsed);
                        }
                        else
                        {
                            var dataError = JsonConvert.DeserializeObject<ErrorObject>(respond);
                            // The multipart logger is used here because the body is multipart; the
                            // other methods use the form-encoded logger.
                            await ApiTraceLogger.SendMultipartAsync(formContent, respond, nameof(Story));
                            return (400, dataError);
                        }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, nameof(Story), nameof(CreateStoryAsync), 103);
                    return (404, "Error " + e.Message);
                }
            }

            /// <summary>
            /// Deletes one story by id. On success it returns the raw reply string instead of a
            /// parsed object, so callers must deserialize it themselves.
            /// </summary>
            public static async Task<(int apiStatus, Object respond)> DeleteStoryAsync(string storyId)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD("You are not logged in"));
                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD("You are not logged in"));

                    var dictionary = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("story_id", storyId),
                    });

                    // The endpoint and the server_key field both carry token values: the URL gets
                    // Current.AccessToken and the body gets GetToken's result.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.DeleteStory + Current.AccessToken, dictionary), 4);
                    var respond = await response.Content.ReadAsStringAsync();

                    // CreateStoryObject is used here only to read Status, and the parsed object is
                    // discarded on success.
                    var dataParsed = JsonConvert.DeserializeObject<CreateStoryObject>(respond);
                    if (dataParsed?.Status == 200)
                    {
                        return (200, respond);
                    }
                    else
                    {
                        var dataError = JsonConvert.DeserializeObject<ErrorObject>(respond);
                        await ApiTraceLogger.SendFormUrlEncodedAsync(dictionary, respond, nameof(Story));
                        return (400, dataError);
                    }

                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, nameof(Story), nameof(DeleteStoryAsync), 238);
                    return (404, "Error " + e.Message);
                }
            }

            /// <summary>
            /// Fetches a page of the user's stories, with limit and offset defaulting to "15" and
            /// "0". On success it returns the raw JSON text.
            /// </summary>
            public static async Task<(int apiStatus, Object respond)> GetUserStoriesAsync(string limit = "15", string offset = "0")
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD("You are not logged in"));
                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD("You are not logged in"));

                     // Paging values are sent exactly as given, with no parsing or range check
                     // here.
                     var dictionary = new FormUrlEncodedContent(new []
                     {
                         new KeyValuePair<string, string>("server_key", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                         new KeyValuePair<string, string>("limit", limit),
                         new KeyValuePair<string, string>("offset", offset),
                     });

                        var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.UserStoriesPost + Current.AccessToken, dictionary), 4);
                        var respond = await response.Content.ReadAsStringAsync(); 
                        // Only Status is read from this parse; the payload returned on success is
                        // the unparsed text.
                        var dataParsed = JsonConvert.DeserializeObject<CreateStoryObject>(respond);
                        if (dataParsed?.Status == 200)
                        {
                            return (200, respond);
                        }
                        else
                        {
                            var dataError = JsonConvert.DeserializeObject<ErrorObject>(respond);
                            await ApiTraceLogger.SendFormUrlEncodedAsync(dictionary, respond, nameof(Story));
                            return (400, dataError);
                        }
                         
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, nameof(Story), nameof(GetUserStoriesAsync), 412);
                    return (404, "Error " + e.Message);
                }
            }

            /// <summary>
            /// Fetches a single story by id and, like the delete and list methods, returns raw JSON
            /// on success.
            /// </summary>
            public static async Task<(int apiStatus, Object respond)> GetStoryByIdAsync(string id)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD("You are not logged in"));
                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD("You are not logged in"));

                    var dictionary = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("story_id", id),
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.StoryByIdPost + Current.AccessToken, dictionary), 4);
                    var respond = await response.Content.ReadAsStringAsync();

                    // The reply is checked through CreateStoryObject, so it must carry a Status
                    // field of 200 to count as success.
                    var dataParsed = JsonConvert.DeserializeObject<CreateStoryObject>(respond);
                    if (dataParsed?.Status == 200)
                    {
                        return (200, respond);
                    }
                    else
                    {
                        var dataError = JsonConvert.DeserializeObject<ErrorObject>(respond);
                        await ApiTraceLogger.SendFormUrlEncodedAsync(dictionary, respond, nameof(Story));
                        return (400, dataError);
                    }

                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, nameof(Story), nameof(GetStoryByIdAsync), 480);
                    return (404, "Error " + e.Message);
                }
            }

            /// <summary>
            /// Lists the viewers of a story with paging. Unlike the three methods above, it returns
            /// the parsed StoryViewersObject on success.
            /// </summary>
            public static async Task<(int apiStatus, Object respond)> GetStoryViewsAsync(string id, string limit = "15", string offset = "0")
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD("You are not logged in"));
                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD("You are not logged in"));

                    var dictionary = new FormUrlEncodedContent(new []
                    {
                        new KeyValuePair<string, string>("server_key", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("story_id", id),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("offset", offset),
                    });

                        var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.StoryViewsPost + Current.AccessToken, dictionary), 4);
                        var respond = await response.Content.ReadAsStringAsync();

                        // A null or non-200 result falls through to the ErrorObject parse and the
                        // trace log.
                        var dataParsed = JsonConvert.DeserializeObject<StoryViewersObject>(respond);
                        if (dataParsed?.Status == 200)
                        {
                            return (200, dataParsed);
                        }
                        else
                        {
                            var dataError = JsonConvert.DeserializeObject<ErrorObject>(respond);
                            await ApiTraceLogger.SendFormUrlEncodedAsync(dictionary, respond, nameof(Story));
                            return (400, dataError);
                        }
                         
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, nameof(Story), nameof(GetStoryViewsAsync), 557);
                    return (404, "Error " + e.Message);
                }
            }

            /// <summary>
            /// Sends a reaction to a story. The reply is parsed as StoryViewersObject, and that
            /// object is returned on success.
            /// </summary>
            public static async Task<(int apiStatus, Object respond)> ReactStoryAsync(string id, string reaction)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD("You are not logged in"));
                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD("You are not logged in"));

                     var dictionary = new FormUrlEncodedContent(new []
                     {
                         new KeyValuePair<string, string>("server_key", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                         new KeyValuePair<string, string>("story_id", id),
                         new KeyValuePair<string, string>("reaction", reaction),
                     });

                        var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.ReactStoryPost + Current.AccessToken, dictionary), 4);
                        var respond = await response.Content.ReadAsStringAsync();

                        // The same StoryViewersObject type as the viewers request is used to read
                        // this reply's Status.
                        var dataParsed = JsonConvert.DeserializeObject<StoryViewersObject>(respond);
                        if (dataParsed?.Status == 200)
                        {
                            return (200, dataParsed);
                        }
                        else
                        {
                            var dataError = JsonConvert.DeserializeObject<ErrorObject>(respond);
                            await ApiTraceLogger.SendFormUrlEncodedAsync(dictionary, respond, nameof(Story));
                            return (400, dataError);
                        }
                         
                }
                catch (Exception e)
                {
                    // Each catch passes its own class and method names and a fixed number to
                    // LogException, then returns the message prefixed with "Error ".
                    ApiTraceLogger.LogException(e, nameof(Story), nameof(ReactStoryAsync), 634);
                    return (404, "Error " + e.Message);
                }
            }
        }
    }
}
