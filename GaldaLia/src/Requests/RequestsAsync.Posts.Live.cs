/*
 * Post-related calls, most of which forward their arguments unchanged to WoWonderTasks and return
 * its tuple. AddNewPostAsync is built here. It assembles a multipart form from the post text,
 * optional metadata, poll answers, a target chosen from postPage and any attachments, sends the
 * form with ApiResponseParser.ExecuteWithRetry, and maps the reply to a code. Attachments that are
 * local files are streamed from disk, while tenor.com URLs and web links are sent as postLink
 * text. Codes are 200 on success, 201 when an mp4 upload is reported as too big, 400 for other
 * server replies and 404 for any exception.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Posts;
using MimeTypes;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Posts
        {
            /// <summary>
            /// Pass-through: type defaults to "user,page,group", and all arguments go to
            /// WoWonderTasks.SearchForPosts as given.
            /// </summary>
            public static async Task<(int respondCode, object data)> SearchForPosts(string limit, string offset, string id, string searchQuery, string type = "user,page,group")
            {
                return await WoWonderTasks.SearchForPosts(limit, offset, id, searchQuery, type);
            }

            /// <summary>
            /// postAttachments and postPage must not be null, because Count and Contains are called
            /// on them directly; a null value throws and returns 404. pollAnswersList may be null,
            /// and each empty optional string simply leaves its field out.
            /// </summary>
            public static async Task<(int respondCode, object data)> AddNewPostAsync(string userId, string postId, string postPage, string textContent, string privacy, string feelingType, string feeling, string location, ObservableCollection<Attachments> postAttachments, ObservableCollection<PollAnswers> pollAnswersList, string idColor, string albumName)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(Current.ConnectionException);

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(Current.AccessTokenException);

                    var boundaryString = Guid.NewGuid();
                    // These three parts are always present; the stored token is sent under the
                    // field name time.
                    MultipartFormDataContent multiPartContent = new MultipartFormDataContent(boundaryString.ToString())
                    {
                        {new StringContent(InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)), "time"},
                        {new StringContent(textContent), "postText"},
                        {new StringContent(privacy), "postPrivacy"}
                    };

                    if (!string.IsNullOrEmpty(feelingType))
                        multiPartContent.Add(new StringContent(feelingType), "postFeelingType");

                    if (!string.IsNullOrEmpty(feeling))
                        multiPartContent.Add(new StringContent(feeling), "postFeeling");

                    if (!string.IsNullOrEmpty(location))
                        multiPartContent.Add(new StringContent(location), "postMap");

                    if (!string.IsNullOrEmpty(idColor))
                        multiPartContent.Add(new StringContent(idColor), "postBackground");

                    if (!string.IsNullOrEmpty(albumName))
                        multiPartContent.Add(new StringContent(albumName), "album_name");

                    // Each answer becomes its own answer[] part, so three answers produce three
                    // parts with the same name, in collection order.
                    if (pollAnswersList != null)
                        foreach (var answers in pollAnswersList)
                        {
                            multiPartContent.Add(new StringContent(answers.Answer), "answer[]");
                        }

                    // Only the first matching keyword applies, tested in the order Boosted, Paid,
                    // SharedMyPage, Colored, and postId goes under a different field for each. The
                    // test is a case-sensitive substring match, so "BoostedPaid" counts as
                    // Boosted. A postPage that matches none of them adds no target field.
                    if (postPage.Contains("Boosted"))
                    {
                        multiPartContent.Add(new StringContent(postId), "boosted");
                    }
                    else if (postPage.Contains("Paid"))
                    {
                        multiPartContent.Add(new StringContent(postId), "paid");
                    }
                    else if (postPage.Contains("SharedMyPage"))
                    {
                        multiPartContent.Add(new StringContent(postId), "page_id");
                    }
                    else if (postPage.Contains("Colored"))
                    {
                        // For Colored, postId is sent as userid when it differs from userId and as
                        // page_id when the two are equal.
                        if (userId != postId)
                            multiPartContent.Add(new StringContent(postId), "userid");
                        else multiPartContent.Add(new StringContent(postId), "page_id");
                    }

                    // mimeType is overwritten by each local-file attachment, so after the loop it
                    // reflects the last such file; it stays empty when every attachment is a link.
                    var mimeType = "";
                    if (postAttachments.Count > 0)
                    {
                        foreach (var item in postAttachments)
                        {
                            // Any non-null item whose FileUrl does not contain tenor.com is
                            // treated as a local path and opened from disk; a missing file throws
                            // and the whole call returns 404.
                            if (item != null && !item.FileUrl.Contains("tenor.com"))
                            {
                                // The extension is the text after the last dot: "video.final.mp4"
                                // gives "mp4".
                                var slash = item.FileUrl.Split('.');
                                mimeType = MimeTypeMap.GetMimeType(slash.Last());

                                // very large video files cause an out-of-memory exception.
                                // the full video file is read into memory before the request is sent.
                                // to resolve this i used a StreamContent
                                HttpContent streamContent = new StreamContent(File.OpenRead(item.FileUrl));
                                streamContent.Headers.ContentType = new MediaTypeHeaderValue(MimeTypeMap.GetMimeType(item.FileUrl?.Split('.').LastOrDefault()));
                                // The part name comes from item.TypeAttachment, so the server
                                // field depends on the attachment type. FileName keeps only the
                                // last segment after splitting on backslash and then on slash.
                                streamContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                                {
                                    Name = item.TypeAttachment,
                                    FileName = item.FileUrl?.Split('\\').LastOrDefault()?.Split('/').LastOrDefault(),
                                };
                                // A thumbnail with a non-empty FileUrl is added as its own part
                                // before the main file part, so it comes first in the body.
                                if (item?.Thumb != null)
                                {
                                    if (!string.IsNullOrEmpty(item?.Thumb?.FileUrl))
                                    {
                                        HttpContent streamContentImage = new StreamContent(File.OpenRead(item.Thumb.FileUrl));
                                        streamContentImage.Headers.ContentType = new MediaTypeHeaderValue(MimeTypeMap.GetMimeType(item.Thumb.FileUrl?.Split('.').LastOrDefault()));
                                        streamContentImage.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                                        {
                                            Name = item.Thumb.TypeAttachment,
                                            FileName = item.Thumb.FileUrl?.Split('\\').LastOrDefault()?.Split('/').LastOrDefault(),
                                        };
                                        multiPartContent.Add(streamContentImage);
                                    }
                                }
                                multiPartContent.Add(streamContent);
                            }
                            // video Website Url
                            else if (!string.IsNullOrEmpty(textContent) && !string.IsNullOrWhiteSpace(textContent))
                            {
                                var split = textContent;
                                multiPartContent.Add(new StringContent(split), "postText");
                                multiPartContent.Add(new StringContent(item?.FileUrl), "postLink");
                            }
                            else //Gif Post
                            {
                                // With blank text, only the URL goes in, as postLink.
                                multiPartContent.Add(new StringContent(item?.FileUrl), "postLink");
                            }
                        }
                    }

                    // A full HttpRequestMessage is built so that a request header can be added
                    // before the request goes through ExecuteWithRetry.
                    var request = new HttpRequestMessage
                    {
                        RequestUri = new Uri(InitializeWoWonder.ApiEndpoints.PostsUrl + Current.AccessToken),
                        Method = HttpMethod.Post,
                        Content = multiPartContent
                    };

                    request.Headers.Add("Postman-Token", "c217fc5c-3772-4274-9612-b8f0d09b1eb9");
                    var response = await ApiResponseParser.ExecuteWithRetry(ApiResponseParser.Client.SendAsync(request), 4);

                    // The body is read whatever the HTTP status and is then checked in two stages
                    // below.
                    var stringContent = await response.Content.ReadAsStringAsync();

                    #region Check is mp4 file

                    // This check runs only when the last local attachment had an mp4 MIME type.
                    // The body must then be valid JSON, because JObject.Parse throws otherwise. A
                    // file_too_big value of "1" returns 201 with the raw body string rather than a
                    // parsed object.
                    if (mimeType != null && mimeType.Contains("mp4"))
                    {
                        var convert = JObject.Parse(stringContent);
                        var check = convert["file_too_big"]?.ToString() ?? "";
                        if (check == "1")
                            return (Api_Status: 201, stringContent); // Error
                    }

                    #endregion
                    // ApiStatus decides the outcome. A null respond or any status other than 200
                    // takes the default branch, which reparses the body as ErrorObject and logs it
                    // with the multipart content.
                    var respond = JsonConvert.DeserializeObject<AddPostObject>(stringContent);
                    switch (respond?.ApiStatus)
                    {
                        case 200:
                            return (Api_Status: 200, respond); // OK 
                        default:
                            var error = JsonConvert.DeserializeObject<ErrorObject>(stringContent);
                            await ApiTraceLogger.SendMultipartAsync(multiPartContent, stringContent, "sendPostAsync");

                            return (Api_Status: 400, error);
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "sendPostAsync", "StorySent", 701);
                    return (Api_Status: 404, e.Message);
                }
            }
            /// <summary>
            /// CreateLiveAsync, DeleteLiveAsync, CreateLiveThumbnailAsync and HidePostAsync are
            /// pass-throughs that add no checks or result mapping of their own.
            /// </summary>
            public static async Task<(int respondCode, object data)> CreateLiveAsync(string streamName)
            {
                return await WoWonderTasks.CreateLiveAsync(streamName);
            }

            public static async Task<(int respondCode, object data)> DeleteLiveAsync(string postId)
            {
                return await WoWonderTasks.DeleteLiveAsync(postId);
            }
          
            public static async Task<(int respondCode, object data)> CreateLiveThumbnailAsync(string postId, string pathImage)
            {
                return await WoWonderTasks.CreateLiveThumbnailAsync(postId, pathImage);
            }

            /// <summary>
            /// Pass-through whose three trailing strings default to empty and are forwarded in the
            /// same order. It does not share code with the CheckCommentsLive overloads that build
            /// their own requests.
            /// </summary>
            public static async Task<(int respondCode, object data)> CheckCommentsLiveAsync(string postId, string page, string limit, string offset, string resourceId = "", string sid = "", string fileList = "")
            {
                return await WoWonderTasks.CheckCommentsLiveAsync(postId, page, limit, offset, resourceId, sid, fileList);
            }
            public static async Task<(int respondCode, object data)> HidePostAsync(string postId)
            {
                return await WoWonderTasks.HidePostAsync(postId);
            }
        }
    }
}
