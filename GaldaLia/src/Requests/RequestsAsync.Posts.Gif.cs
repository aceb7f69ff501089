/*
 * Sends live-comment checks and a GIF category lookup to the API. The first CheckCommentsLive
 * builds a multipart body with the token, a fixed notify value, the comment text and an optional
 * file, and sends it through a hand-built HttpRequestMessage with an extra header.
 * CheckCommentsLive22 posts the token, a fixed value and the comment text form-encoded to the same
 * endpoint. Both treat only a non-null object with Status 200 as success, otherwise trace the
 * request and return 400 with an ErrorObject. GetGifCategories2 posts the token and a payload and
 * lets PostParser.Invoke build the result. Every method returns 404 with the exception message
 * when anything throws.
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
using MimeTypes;
using InitializeBriteRio = GaldaLia.InitializeWoWonder;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Posts
        {
            public static async Task<(int apiStatus, dynamic respond)> CheckCommentsLive(string CommentText, string FileName)
            {
                try
                {
                    if (!global::ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(global::ResourceStringDecoder.DecodeString("", 62591)));
                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(global::ResourceStringDecoder.DecodeString("", 59495)));
                    // A fresh GUID string serves as the multipart boundary, so each call uses a
                    // distinct separator.
                    Guid guid = Guid.NewGuid();
                    MultipartFormDataContent fT = new MultipartFormDataContent(guid.ToString());
                    fT.Add((HttpContent) new StringContent(InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)), global::ResourceStringDecoder.DecodeString("", 57628));
                    fT.Add((HttpContent) new StringContent("send_notify"), global::ResourceStringDecoder.DecodeString("", 58497));
                    fT.Add((HttpContent) new StringContent(CommentText), global::ResourceStringDecoder.DecodeString("", 63085));
                    MultipartFormDataContent Content = fT;
                    // A file part is attached only when a file name is given. File.OpenRead throws
                    // for a missing or unreadable path, and that ends in the catch as 404.
                    if (!string.IsNullOrEmpty(FileName))
                    {
                        StreamContent fileContent = new StreamContent(File.OpenRead(FileName));
                        // The MIME type is looked up from the text after the last '.'. For
                        // "clip.mp4" that is "mp4". A name without a dot passes the whole name.
                        fileContent.Headers.ContentType = new MediaTypeHeaderValue(MimeTypeMap.GetMimeType(FileName.Split('.').LastOrDefault()));
                        HttpContentHeaders headers = fileContent.Headers;
                        ContentDispositionHeaderValue contentDispositionHeaderValue = new ContentDispositionHeaderValue(global::ResourceStringDecoder.DecodeString("", 58286))
                        {
                            Name = global::ResourceStringDecoder.DecodeString("", 57406)
                        };
                        ContentDispositionHeaderValue contentDispositionHeaderValue2 = contentDispositionHeaderValue;
                        // The path is split on '\\' and then on '/', so both separator styles are
                        // stripped. For example, "C:\\a\\b/c.jpg" gives "b/c.jpg" after the first
                        // split and "c.jpg" after the second.
                        string[] array = FileName.Split('\\');
                        string text = array.LastOrDefault();
                        string filename2;
                        if (text == null)
                        {
                            filename2 = null;
                        }
                        else
                        {
                            string[] array2 = text.Split('/');
                            filename2 = array2.LastOrDefault();
                        }
                        contentDispositionHeaderValue2.FileName = filename2;
                        headers.ContentDisposition = contentDispositionHeaderValue;
                        Content.Add(fileContent);
                    }
                    // A request message is built by hand instead of using PostAsync, so the extra
                    // header on the next line can be attached.
                    HttpRequestMessage request = new HttpRequestMessage
                    {
                        RequestUri = new Uri(InitializeBriteRio.ApiEndpoints.CommentsLiveUrl + Current.AccessToken),
                        Method = HttpMethod.Post,
                        Content = Content
                    };
                    request.Headers.Add(global::ResourceStringDecoder.DecodeString("", 60682), new string[] { global::ResourceStringDecoder.DecodeString("", 59617) });
                    // The task from SendAsync is passed directly rather than through a lambda, so
                    // the send has already started before ExecuteWithRetry receives it.
                    string result2 = await (await global::ApiResponseParser.ExecuteWithRetry(global::ApiResponseParser.Client.SendAsync(request), 4)).Content.ReadAsStringAsync();
                    CheckCommentsLiveObject obj = JsonConvert.DeserializeObject<CheckCommentsLiveObject>(result2);
                    long? num;
                    if (obj != null)
                    {
                        num = obj.Status;
                        long num3 = 200L;
                        // This is true only when Status has a value and that value is 200, which
                        // is equivalent to Status == 200. The non-short-circuit & is harmless here
                        // because both operands are plain booleans.
                        if ((num.GetValueOrDefault() == num3) & (num.HasValue))
                        {
                            return (200, obj);
                        }
                    }
                    ErrorObject Error = JsonConvert.DeserializeObject<ErrorObject>(result2);
                    // The multipart content, including any file part, is passed to the trace
                    // logger together with the raw reply.
                    await global::ApiTraceLogger.SendMultipartAsync(Content, result2, global::ResourceStringDecoder.DecodeString("", 58645));
                    return (400, Error);
                }
                catch (Exception ex)
                {
                    global::ApiTraceLogger.LogException(ex, global::ResourceStringDecoder.DecodeString("", 58645), global::ResourceStringDecoder.DecodeString("", 58546), 852);
                    return (404, ex.Message);
                }
            }

            /// <summary>
            /// Sends the same three logical fields as the multipart version, but form-encoded,
            /// without a file and without the custom header.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> CheckCommentsLive22(string CommentText)
            {
                try
                {
                    if (!global::ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(global::ResourceStringDecoder.DecodeString("", 61219)));
                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(global::ResourceStringDecoder.DecodeString("", 62119)));
                    List<KeyValuePair<string, string>> keyValues = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>(global::ResourceStringDecoder.DecodeString("", 58301), InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(global::ResourceStringDecoder.DecodeString("", 59538), global::ResourceStringDecoder.DecodeString("", 58767)),
                        new KeyValuePair<string, string>(global::ResourceStringDecoder.DecodeString("", 59808), CommentText)
                    };
                    FormUrlEncodedContent Content = new FormUrlEncodedContent(keyValues);
                    // Unlike the multipart version, this passes a lambda, so ExecuteWithRetry
                    // starts the post itself.
                    string result2 = await (await global::ApiResponseParser.ExecuteWithRetry(() => global::ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.CommentsLiveUrl + Current.AccessToken, (HttpContent) Content), 4)).Content.ReadAsStringAsync();
                    CheckCommentsLiveObject obj = JsonConvert.DeserializeObject<CheckCommentsLiveObject>(result2);
                    long? num;
                    if (obj != null)
                    {
                        num = obj.Status;
                        long num3 = 200L;
                        if ((num.GetValueOrDefault() == num3) & (num.HasValue))
                        {
                            return (200, obj);
                        }
                    }
                    ErrorObject Error = JsonConvert.DeserializeObject<ErrorObject>(result2);
                    // The same tag string is used for the trace call and for the exception log
                    // below.
                    await global::ApiTraceLogger.SendFormUrlEncodedAsync(Content, result2, global::ResourceStringDecoder.DecodeString("", 61506));
                    return (400, Error);
                }
                catch (Exception ex)
                {
                    global::ApiTraceLogger.LogException(ex, global::ResourceStringDecoder.DecodeString("", 61506), global::ResourceStringDecoder.DecodeString("", 57978), 785);
                    return (404, ex.Message);
                }
            }

            /// <summary>
            /// result2 is assigned on both the success path and the catch path, so the single
            /// return at the end always has a value.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> GetGifCategories2(string Payload)
            {
                (int, dynamic) result2;
                try
                {
                    PostParser Parser = new PostParser();
                    if (!global::ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(global::ResourceStringDecoder.DecodeString("", 62773)));
                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(global::ResourceStringDecoder.DecodeString("", 58269)));
                    // Only two fields are posted: the token and the caller's Payload, unchanged.
                    FormUrlEncodedContent FormContent = new FormUrlEncodedContent(new KeyValuePair<string, string>[]
                    {
                        new KeyValuePair<string, string>(global::ResourceStringDecoder.DecodeString("", 62132), InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(global::ResourceStringDecoder.DecodeString("", 60122), Payload)
                    });
                    Parser.Response = await global::ApiResponseParser.ExecuteWithRetry(() => global::ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.GifCategoriesUrl + Current.AccessToken, (HttpContent) FormContent), 4);
                    // PostParser.Invoke reads the stored Response. Task.Run runs it on the thread
                    // pool, and the await unwraps its tuple.
                    result2 = await Task.Run<(int, dynamic)>(new Func<Task<(int, dynamic)>>(Parser.Invoke));
                }
                catch (Exception ex)
                {
                    global::ApiTraceLogger.LogException(ex, global::ResourceStringDecoder.DecodeString("", 63254), global::ResourceStringDecoder.DecodeString("", 61010), 492);
                    result2 = (404, ex.Message);
                }
                return result2;
            }
        }
    }
}
