/*
 * Sends album requests to the album endpoint: listing posts of a given type, listing a user's
 * albums, creating an album and adding images by post id. Each method first reads the licence gate
 * and the stored access-token setting, and throws with a BinaryD message that its own catch turns
 * into (404, message). Requests are posted with the current access token appended to AlbumUrl and
 * go through ApiResponseParser.ExecuteWithRetry on the shared ApiResponseParser.Client with the
 * count 4. Success is (200, object). A server-side error becomes (400, ErrorObject) after the sent
 * form and the raw reply are given to ApiTraceLogger.
 */
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using GaldaLia.Classes.Album;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Posts;
using MimeTypes;
using Exception = System.Exception;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        #region Album
        public static partial class Album
        {
            /// <summary>
            /// Get posts by type
            /// </summary>
            public static async Task<(int respondCode, object respond)> GetPostByTypeAsync(string userId, string type, string limit = "", string offset = "")
            {
                // Every throw below, the guard throws included, lands in the catch and comes back
                // as (404, message) rather than escaping to the caller.
                try
                {
                    // A closed gate throws before the token setting is even read, so no request is
                    // built.
                    var auth = ApiTraceLogger.LicenseState.IsValid;
                    if (auth != true)
                    {
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 58061)));
                    }

                    // Only the presence of the stored setting is checked; the value placed in the
                    // form comes from GetToken.
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                    {
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 58905)));
                    }

                    var values = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>
                    {
                        new(InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey), "true"),
                        new("user_id", userId),
                        new("limit", limit),
                        new("offset", offset),
                        new("type", type),
                    });

                    // The target is AlbumUrl with the current access token concatenated directly
                    // after it.
                    var client = new HttpRequestMessage
                    {
                        RequestUri = new Uri(InitializeWoWonder.ApiEndpoints.AlbumUrl + Current.AccessToken),
                        Method = HttpMethod.Post,
                        Content = values
                    };
                    // The User-Agent header is added to this request message only, so the shared
                    // client's defaults are left unchanged.
                    client.Headers.Add("User-Agent", "WoWonder");

                    // The send task is started here and passed with the count 4 to
                    // ExecuteWithRetry; its result is the response that gets parsed.
                    var response = await ApiResponseParser.ExecuteWithRetry(ApiResponseParser.Client.SendAsync(client), 4);

                    // The status and object come entirely from
                    // ApiResponseParser.ParseLoginResponse, which runs on the thread pool; this
                    // method makes no status check of its own.
                    return await Task.Run(() => ApiResponseParser.ParseLoginResponse(response));
                }
                catch (Exception e)
                {
                    // Failures are logged under get_posts_by_type and returned as plain message
                    // text.
                    ApiTraceLogger.LogException(e, "get_posts_by_type");
                    return (404, e.Message);
                }
            }

            /// <summary>
            /// Get users albums
            /// </summary>
            public static async Task<(int respondCode, object respond)> GetAlbumsAsync(string userId, string limit = "15", string offset = "0")
            {
                // The paths mirror GetPostByTypeAsync up to the send, but the reply is parsed here
                // rather than handed to ParseLoginResponse.
                try
                {
                    var auth = ApiTraceLogger.LicenseState.IsValid;
                    if (auth != true)
                    {
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 58061)));
                    }

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                    {
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 58905)));
                    }

                    // limit defaults to "15" and offset to "0". Unlike GetPostByTypeAsync, no type
                    // field is sent.
                    var values = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>
                    {
                        new(InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey), "true"),
                        new("user_id", userId),
                        new("limit", limit),
                        new("offset", offset),
                    });

                    var client = new HttpRequestMessage
                    {
                        RequestUri = new Uri(InitializeWoWonder.ApiEndpoints.AlbumUrl + Current.AccessToken),
                        Method = HttpMethod.Post,
                        Content = values
                    };
                    client.Headers.Add("User-Agent", "WoWonder");

                    // The body is read as text in a single step so that it can be parsed twice:
                    // first as CreateAlbumObject and, on failure, as ErrorObject.
                    var response = await (await ApiResponseParser.ExecuteWithRetry(ApiResponseParser.Client.SendAsync(client), 4)).Content.ReadAsStringAsync();

                    var respondCode = JsonConvert.DeserializeObject<CreateAlbumObject>(response);

                    // A null parse result, as for an empty body, counts as a failure and falls
                    // through.
                    if (respondCode?.Status == 200)
                        return (200, respondCode);

                    var error = JsonConvert.DeserializeObject<ErrorObject>(response);
                    // The url-encoded form and the raw reply are reported under get_user_albums,
                    // and the report is awaited before the error is returned.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(values, response, "get_user_albums");
                    return (400, error);
                }
                catch (Exception e)
                {
                    // Exceptions are logged with a label and returned as (404, message).
                    ApiTraceLogger.LogException(e, "get_user_posts");
                    return (404, e.Message);
                }
            }

            /// <summary>
            /// Create new albums
            /// </summary>
            public static async Task<(int respondCode, object respond)> CreateAlbumAsync(string albumName, ObservableCollection<Attachments> postAttachments)
            {
                // All failures before or during the send end as (404, message), so a caller can
                // tell them apart from server errors, which come back as 400.
                try
                {
                    var auth = ApiTraceLogger.LicenseState.IsValid;
                    if (auth != true)
                    {
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 63107)));
                    }

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                    {
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 59977)));
                    }

                    // The album name travels with the hash and App_Language text parts in a
                    // multipart body that uses a GUID boundary.
                    var values = new MultipartFormDataContent(Guid.NewGuid().ToString())
                    {
                        {new StringContent(InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)), "hash"},
                        {new StringContent(ResourceStringDecoder.DecodeString("", 63713)), "App_Language"},
                        {new StringContent(albumName), "album_name"},
                    };

                    // With an empty collection only the text parts are sent. A null collection
                    // throws at Count and ends as (404, message).
                    if (postAttachments.Count > 0)
                    {
                        foreach (var attachment in postAttachments)
                        {
                            // Each file is opened from FileUrl while the form is being built, so a
                            // missing file throws before any request goes out.
                            var streamContent = new StreamContent(File.OpenRead(attachment.FileUrl));

                            // The MIME type is looked up from the text after the last dot of
                            // FileUrl, as "png" from "x/y.png".
                            streamContent.Headers.ContentType = new MediaTypeHeaderValue(MimeTypeMap.GetMimeType(attachment.FileUrl?.Split('.').LastOrDefault()));
                            // The part name is the attachment's TypeAttachment, so each file is
                            // posted under its own type name. The file name is the last segment
                            // after either separator, as "c.jpg" from "a\b/c.jpg".
                            streamContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                            {
                                Name = attachment.TypeAttachment,
                                FileName = attachment.FileUrl?.Split('\\').LastOrDefault()?.Split('/').LastOrDefault(),
                            };
                            values.Add(streamContent);
                        }
                    }

                    var client = new HttpRequestMessage
                    {
                        RequestUri = new Uri(InitializeWoWonder.ApiEndpoints.AlbumUrl + Current.AccessToken),
                        Method = HttpMethod.Post,
                        Content = values
                    };
                    client.Headers.Add("User-Agent", "WoWonder");

                    // The reply body is read as text at once so it can be parsed as either the
                    // success or the error type.
                    var response = await (await ApiResponseParser.ExecuteWithRetry(ApiResponseParser.Client.SendAsync(client), 4)).Content.ReadAsStringAsync();

                    var respondCode = JsonConvert.DeserializeObject<CreateAlbumObject>(response);

                    if (respondCode?.Status == 200)
                        return (200, respondCode);

                    // A reply that fails the status test is parsed again as ErrorObject, and the
                    // multipart form goes to ApiTraceLogger under create_album.
                    var error = JsonConvert.DeserializeObject<ErrorObject>(response);
                    await ApiTraceLogger.SendMultipartAsync(values, response, "create_album");
                    return (400, error);
                }
                catch (Exception e)
                {
                    // Exceptions from file opening, sending or parsing are all logged under
                    // create_album.
                    ApiTraceLogger.LogException(e, "create_album");
                    return (404, e.Message);
                }
            }

            /// <summary>
            /// Add image to album
            /// </summary>
            public static async Task<(int respondCode, object respond)> AddImageToAlbumAsync(string postId, ObservableCollection<Attachments> postAttachments)
            {
                // The flow matches CreateAlbumAsync; only the target field differs.
                try
                {
                    var auth = ApiTraceLogger.LicenseState.IsValid;
                    if (auth != true)
                    {
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 58061)));
                    }

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                    {
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 58905)));
                    }

                    // post_id identifies the target instead of an album name; the hash and
                    // App_Language parts are built as in CreateAlbumAsync.
                    var values = new MultipartFormDataContent(Guid.NewGuid().ToString())
                    {
                        {new StringContent(InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)), "hash"},
                        {new StringContent(ResourceStringDecoder.DecodeString("", 60783)), "App_Language"},
                        {new StringContent(postId), "post_id"},
                    };

                    // A null collection throws here and an empty one sends no file parts, the same
                    // as in album creation.
                    if (postAttachments.Count > 0)
                    {
                        foreach (var attachment in postAttachments)
                        {
                            // The files are opened before sending, so one unreadable attachment
                            // stops the whole request.
                            var streamContent = new StreamContent(File.OpenRead(attachment.FileUrl));

                            streamContent.Headers.ContentType = new MediaTypeHeaderValue(MimeTypeMap.GetMimeType(attachment.FileUrl?.Split('.').LastOrDefault()));
                            streamContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                            {
                                Name = attachment.TypeAttachment,
                                FileName = attachment.FileUrl?.Split('\\').LastOrDefault()?.Split('/').LastOrDefault(),
                            };
                            values.Add(streamContent);
                        }
                    }

                    var client = new HttpRequestMessage
                    {
                        RequestUri = new Uri(InitializeWoWonder.ApiEndpoints.AlbumUrl + Current.AccessToken),
                        Method = HttpMethod.Post,
                        Content = values
                    };
                    client.Headers.Add("User-Agent", "WoWonder");

                    // The send goes through ExecuteWithRetry with the count 4, and the body is
                    // read as text for two-way parsing.
                    var response = await (await ApiResponseParser.ExecuteWithRetry(ApiResponseParser.Client.SendAsync(client), 4)).Content.ReadAsStringAsync();

                    // A success reply is read as CreateAlbumObject, the same type album creation
                    // uses.
                    var respondCode = JsonConvert.DeserializeObject<CreateAlbumObject>(response);
                    if (respondCode?.Status == 200)
                        return (200, respondCode);

                    var error = JsonConvert.DeserializeObject<ErrorObject>(response);
                    // The sent multipart form and the reply are reported under add_image_to_album
                    // before the error is returned.
                    await ApiTraceLogger.SendMultipartAsync(values, response, "add_image_to_album");
                    return (400, error);
                }
                catch (Exception e)
                {
                    // Any throw, guard throws included, returns (404, message) after logging.
                    ApiTraceLogger.LogException(e, "add_image_to_album");
                    return (404, e.Message);
                }
            }
        }
        #endregion

    }
}
