/*
 * Wraps each comment operation as an async POST to the single /api/v1/comments endpoint: fetching
 * a post's comments, creating or replying, liking, disliking, editing, deleting, reporting,
 * reacting and listing reactions. The "action" form field picks the operation. Every method runs
 * the same sequence: check IsLoggedIn, check that an access-token setting exists, build the form,
 * post it with the token in the query string, then map the reply onto a (respond, respondObject)
 * pair. The codes are shared: 506 when the login check fails, 200 with a typed model, 400 with an
 * ErrorObject after the form and reply go to ApiTraceLogger, and 404 with null for an empty body
 * or with the exception message for any thrown error. All methods but CreatePostCommentsAsync send
 * url-encoded forms; that one sends multipart data so it can carry an image file and a voice note.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using MimeTypes;
using InAppBilling.InAppCore;
using GaldaLia.Classes.Comments;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using GaldaLia.Classes.Global;
using static GaldaLia.InitializeWoWonder.ApiUtilities;
using static GaldaLia.InitializeWoWonder.ApiEndpoints;
using static ApiResponseParser;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Comment
        {
            /// <summary>
            /// Expression-bodied, so Current is read again on every access and a token replaced
            /// after login is used by the next request; only CreatePostCommentsAsync reads it, for
            /// its Access-Token header.
            /// </summary>
            private static string AccessToken => Current.AccessToken;

            /// <summary>
            /// Fetches one page of comments for the post whose id is given. limit and offset go out
            /// exactly as passed; an empty offset is still sent as an empty field rather than left
            /// out. type fills the action field and defaults to fetch_comments. On success
            /// respondObject is a PostCommentObject.
            /// </summary>
            public static async Task<(int respond, object respondObject)> GetPostCommentsAsync(string id, string limit, string offset = "", string type = "fetch_comments")
            {
                try
                {
                    // This returns before any form exists, so nothing is sent to ApiTraceLogger on
                    // this path.
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn) return (506, Get_String(Resource.String.Lbl_CheckYourInternetConnection)); //Don't Have Internet Connection

                    // The throw is caught by this method's own catch, so the caller never sees an
                    // exception but a (404, message) pair holding the localized need-API-key text.
                    if (string.IsNullOrEmpty(GetSetting(LicenseKeys.AccessTokenKey))) throw new System.Exception(Get_String(Resource.String.Lbl_YouNeedAPIKey));

                    // The order of the pairs is the order of fields in the encoded body.
                    // api_v4_function goes under "type", while the operation itself travels in
                    // "action".
                    var dictionary = new[]
                    {
                        new KeyValuePair<string, string>("server_key", GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type",api_v4_function),
                        new KeyValuePair<string, string>("post_id", id),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("action", type),
                        new KeyValuePair<string, string>("offset", offset), 
                    };

                    // FormUrlEncodedContent percent-encodes every key and value, so ids and free
                    // text need no escaping before this point.
                    var formContent = new FormUrlEncodedContent(dictionary);

                    // server_key travels in the body and the access token in the query string,
                    // both on one request. An HTTP error status does not throw here, because only
                    // the body text is examined below.
                    var response = await Client.PostAsync(Website + "/api/v1/" + "comments" + "?access_token=" + Current.AccessToken, formContent).ConfigureAwait(false);
                    var json = await response.Content.ReadAsStringAsync();
                    // An empty body is handled without parsing, since JObject.Parse would throw on
                    // empty text.
                    if (!string.IsNullOrEmpty(json))
                    {
                        // A body without an api_status field counts as success. For example,
                        // {"data":[]} yields "200". A numeric 200 and a string "200" both
                        // stringify to "200", while 400 or "404" go to the error branch. A body
                        // that is not a JSON object makes Parse throw, which ends in the catch
                        // with code 404.
                        var apiStatus = JObject.Parse(json)["api_status"]?.ToString() ?? "200";
                        if (apiStatus == "200")
                        {
                            // The same text is parsed a second time, now into the typed model that
                            // the caller receives.
                            var dataObject = JsonConvert.DeserializeObject<PostCommentObject>(json);
                            return (200, dataObject);
                        }
                        else
                        {
                            // The error body is deserialized before logging, so if this throws,
                            // the trace call below is skipped and the catch returns 404.
                            var errorMessage = JsonConvert.DeserializeObject<ErrorObject>(json);
                            await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, json);
                            return (400, errorMessage);
                        }
                    }
                    else
                    {
                        // json is empty here, so the trace holds only the form that got no answer.
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, json);
                        return (404, null);
                    }
                }
                catch (System.Exception e)
                {
                    // Network failures, timeouts, parse errors and the missing-key throw all end
                    // here. respondObject is therefore a string on this path and null on the
                    // empty-body path, and callers must check its type before casting.
                    ApiTraceLogger.LogException(e);
                    return (404, e.Message);
                }
            }

            /// <summary>
            /// Posts a new comment or a reply as multipart form data, optionally with an image URL,
            /// a local image file and a voice note. type decides which text field is sent: "create"
            /// sends text under "text", "reply" sends it under "reply_text", and any other value
            /// sends no text at all. id is sent as post_id in every case. Success is judged from
            /// the Status field of the parsed CreateComments, not from api_status.
            /// </summary>
            public static async Task<(int respond, object respondObject)> CreatePostCommentsAsync(string id, string text, string path, string pathVoice, string imageUrl, string type = "create")
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn) return (506, Get_String(Resource.String.Lbl_CheckYourInternetConnection)); //Don't Have Internet Connection

                    if (string.IsNullOrEmpty(GetSetting(LicenseKeys.AccessTokenKey))) throw new System.Exception(Get_String(Resource.String.Lbl_YouNeedAPIKey));

                    // A fresh GUID serves as the multipart boundary, so the separator is unlikely
                    // to appear inside any part's data.
                    var guid = System.Guid.NewGuid();
                    // The collection initializer adds each StringContent under the given form
                    // name; these three fields are present whatever type is.
                    var formContent = new MultipartFormDataContent(guid.ToString())
                    {
                        {new StringContent(GetToken(LicenseKeys.AccessTokenKey)), "server_key"},
                        {new StringContent(type), "action"},
                        {new StringContent(id), "post_id"}
                    };

                    // For example, type "reply" with text "Thanks" adds reply_text=Thanks and no
                    // "text" field.
                    switch (type)
                    {
                        case "create":
                            formContent.Add(new StringContent(text), "text");
                            break;
                        case "reply":
                            formContent.Add(new StringContent(text), "reply_text");
                            break;
                    }

                    // imageUrl is sent as a plain string field named "image" and is not uploaded;
                    // only path and pathVoice open local files.
                    if (!string.IsNullOrEmpty(imageUrl))
                        formContent.Add(new StringContent(imageUrl), "image");

                    // File.OpenRead runs while the form is being built, so a missing or locked
                    // file throws before any request is sent and ends in the catch as 404.
                    if (!string.IsNullOrEmpty(path))
                    {
                        var stream = new StreamContent(File.OpenRead(path));
                        // The extension is the text after the last dot. For
                        // /sdcard/DCIM/photo.jpg, Split('.') gives ["/sdcard/DCIM/photo", "jpg"],
                        // and "jpg" is looked up in MimeTypeMap. Split always returns at least one
                        // element, so LastOrDefault is never null here, and a path with no dot
                        // passes the whole path.
                        stream.Headers.ContentType = new MediaTypeHeaderValue(MimeTypeMap.GetMimeType(path.Split('.').LastOrDefault() ?? ""));
                        // The disposition is set by hand so the part is named "file" and carries a
                        // bare filename. For C:\a\b.png the backslash split gives b.png and the
                        // slash split leaves it unchanged; for /sdcard/b.png the first split
                        // returns the whole path and the slash split gives b.png.
                        stream.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                        {
                            Name = "file",
                            FileName = path.Split('\\').LastOrDefault()?.Split('/').LastOrDefault()
                        };
                        // Added without a name argument because the field name is already set in
                        // the ContentDisposition above.
                        formContent.Add(stream);
                    }

                    // Same steps as the file part but under the name voice_note, so a request can
                    // carry both an image file and a voice note.
                    if (!string.IsNullOrEmpty(pathVoice))
                    {
                        var stream = new StreamContent(File.OpenRead(pathVoice));
                        stream.Headers.ContentType = new MediaTypeHeaderValue(MimeTypeMap.GetMimeType(pathVoice.Split('.').LastOrDefault() ?? ""));
                        stream.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                        {
                            Name = "voice_note",
                            FileName = pathVoice.Split('\\').LastOrDefault()?.Split('/').LastOrDefault()
                        };
                        formContent.Add(stream);
                    }

                    // An HttpRequestMessage is built instead of calling PostAsync so that a
                    // per-request header can be attached; the URL still carries the token in the
                    // query string.
                    var request = new HttpRequestMessage
                    {
                        RequestUri = new System.Uri(Website + "/api/v1/" + "comments" + "?access_token=" + Current.AccessToken),
                        Method = HttpMethod.Post,
                        Content = formContent
                    };

                    // The token is sent a second time as an Access-Token header, taken from the
                    // AccessToken property.
                    request.Headers.Add("Access-Token", new[] { AccessToken });

                    // As elsewhere, a non-success HTTP status does not throw; the body is read and
                    // judged the same way.
                    var response = await Client.SendAsync(request).ConfigureAwait(false);
                    var json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                    // There is no empty-body check here: DeserializeObject returns null for empty
                    // text, the ?. below then makes the test false, and the error branch runs with
                    // a null errorMessage.
                    var dataObject = JsonConvert.DeserializeObject<CreateComments>(json);
                    // Status must equal 200; a reply whose status is missing or different goes to
                    // the error branch with code 400.
                    if (dataObject?.Status == 200)
                    {
                        return (200, dataObject);
                    }
                    else
                    {
                        var errorMessage = JsonConvert.DeserializeObject<ErrorObject>(json);
                        // This is the multipart counterpart of the url-encoded trace the other
                        // methods use, and it receives the same form that was sent.
                        await ApiTraceLogger.SendMultipartAsync(formContent, json);
                        return (400, errorMessage);
                    }
                }
                catch (System.Exception e)
                {
                    // Failures while opening either file also end here, with the exception message
                    // as respondObject.
                    ApiTraceLogger.LogException(e);
                    return (404, e.Message );
                }
            }

            /// <summary>
            /// Sends a like toggle for one comment. type has no default and is sent as action, so
            /// the caller chooses the server operation. The reply is read as LikeUnLike under the
            /// same api_status rules as GetPostCommentsAsync.
            /// </summary>
            public static async Task<(int respond, object respondObject)> LikeUnLikeCommentAsync(string id, string type)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn) return (506, Get_String(Resource.String.Lbl_CheckYourInternetConnection)); //Don't Have Internet Connection

                    if (string.IsNullOrEmpty(GetSetting(LicenseKeys.AccessTokenKey))) throw new System.Exception(Get_String(Resource.String.Lbl_YouNeedAPIKey));

                    // The comment's id goes under comment_id, unlike the post-level fetch that
                    // uses post_id.
                    var dictionary = new[]
                    {
                        new KeyValuePair<string, string>("server_key", GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type",api_v4_function),
                        new KeyValuePair<string, string>("comment_id", id),
                        new KeyValuePair<string, string>("action", type), 
                    };

                    var formContent = new FormUrlEncodedContent(dictionary);

                    var response = await Client.PostAsync(Website + "/api/v1/" + "comments" + "?access_token=" + Current.AccessToken, formContent).ConfigureAwait(false);
                    var json = await response.Content.ReadAsStringAsync();
                    if (!string.IsNullOrEmpty(json))
                    {
                        // A missing api_status again counts as success, so a reply such as {}
                        // returns 200 with a LikeUnLike built from no fields.
                        var apiStatus = JObject.Parse(json)["api_status"]?.ToString() ?? "200";
                        if (apiStatus == "200")
                        {
                            var dataObject = JsonConvert.DeserializeObject<LikeUnLike>(json);
                            return (200, dataObject);
                        }
                        else
                        {
                            var errorMessage = JsonConvert.DeserializeObject<ErrorObject>(json);
                            await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, json);
                            return (400, errorMessage);
                        }
                    }
                    else
                    {
                        // An empty reply is still traced with the form before returning 404 with
                        // null.
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, json);
                        return (404, null);
                    }
                }
                catch (System.Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    return (404, e.Message);
                }
            }

            /// <summary>
            /// Same request shape as LikeUnLikeCommentAsync, with the reply read as
            /// UnLikeOrDislike. The URL is written as one literal but resolves to the same endpoint
            /// as the others.
            /// </summary>
            public static async Task<(int respond, object respondObject)> DislikeUnDislikeCommentAsync(string id, string type)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn) return (506, Get_String(Resource.String.Lbl_CheckYourInternetConnection)); //Don't Have Internet Connection

                    if (string.IsNullOrEmpty(GetSetting(LicenseKeys.AccessTokenKey))) throw new System.Exception(Get_String(Resource.String.Lbl_YouNeedAPIKey));

                    var dictionary = new[]
                    {
                        new KeyValuePair<string, string>("server_key", GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type",api_v4_function),
                        new KeyValuePair<string, string>("comment_id", id),
                        new KeyValuePair<string, string>("action", type), 
                    };

                    var formContent = new FormUrlEncodedContent(dictionary);

                    var response = await Client.PostAsync(Website + "/api/v1/comments" + "?access_token=" + Current.AccessToken, formContent).ConfigureAwait(false);
                    var json = await response.Content.ReadAsStringAsync();
                    if (!string.IsNullOrEmpty(json))
                    {
                        // An api_status such as "400" is not "200", so the body is read as
                        // ErrorObject and traced.
                        var apiStatus = JObject.Parse(json)["api_status"]?.ToString() ?? "200";
                        if (apiStatus == "200")
                        {
                            var dataObject = JsonConvert.DeserializeObject<UnLikeOrDislike>(json);
                            return (200, dataObject);
                        }
                        else
                        {
                            var errorMessage = JsonConvert.DeserializeObject<ErrorObject>(json);
                            await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, json);
                            return (400, errorMessage);
                        }
                    }
                    else
                    {
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, json);
                        return (404, null);
                    }
                }
                catch (System.Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    return (404, e.Message);
                }
            }

            /// <summary>
            /// Replaces a comment's text. The new text is sent in the "text" field, action defaults
            /// to "edit", and the reply is read as EditComment.
            /// </summary>
            public static async Task<(int respond, object respondObject)> EditCommentAsync(string id, string text, string type = "edit")
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn) return (506, Get_String(Resource.String.Lbl_CheckYourInternetConnection)); //Don't Have Internet Connection

                    if (string.IsNullOrEmpty(GetSetting(LicenseKeys.AccessTokenKey))) throw new System.Exception(Get_String(Resource.String.Lbl_YouNeedAPIKey));

                    // text is sent as given, so an empty string reaches the server as an empty
                    // field.
                    var dictionary = new[]
                    {
                        new KeyValuePair<string, string>("server_key", GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type",api_v4_function),
                        new KeyValuePair<string, string>("comment_id", id),
                        new KeyValuePair<string, string>("action", type),
                        new KeyValuePair<string, string>("text", text), 
                    };

                    var formContent = new FormUrlEncodedContent(dictionary);

                    var response = await Client.PostAsync(Website + "/api/v1/" + "comments" + "?access_token=" + Current.AccessToken, formContent).ConfigureAwait(false);
                    var json = await response.Content.ReadAsStringAsync();
                    if (!string.IsNullOrEmpty(json))
                    {
                        // Success here means only that api_status is missing or equal to "200";
                        // the edited text is not checked against the reply.
                        var apiStatus = JObject.Parse(json)["api_status"]?.ToString() ?? "200";
                        if (apiStatus == "200")
                        {
                            var dataObject = JsonConvert.DeserializeObject<EditComment>(json);
                            return (200, dataObject);
                        }
                        else
                        {
                            var errorMessage = JsonConvert.DeserializeObject<ErrorObject>(json);
                            await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, json);
                            return (400, errorMessage);
                        }
                    }
                    else
                    {
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, json);
                        return (404, null);
                    }
                }
                catch (System.Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    return (404, e.Message);
                }
            }

            /// <summary>
            /// Removes a comment by id with action defaulting to "delete"; the reply is read as
            /// DeleteComment.
            /// </summary>
            public static async Task<(int respond, object respondObject)> DeleteCommentAsync(string id, string type = "delete")
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn) return (506, Get_String(Resource.String.Lbl_CheckYourInternetConnection)); //Don't Have Internet Connection

                    if (string.IsNullOrEmpty(GetSetting(LicenseKeys.AccessTokenKey))) throw new System.Exception(Get_String(Resource.String.Lbl_YouNeedAPIKey));

                    var dictionary = new[]
                    {
                        new KeyValuePair<string, string>("server_key", GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type",api_v4_function),
                        new KeyValuePair<string, string>("comment_id", id),
                        new KeyValuePair<string, string>("action", type), 
                    };

                    var formContent = new FormUrlEncodedContent(dictionary);

                    var response = await Client.PostAsync(Website + "/api/v1/" + "comments" + "?access_token=" + Current.AccessToken, formContent).ConfigureAwait(false);
                    var json = await response.Content.ReadAsStringAsync();
                    if (!string.IsNullOrEmpty(json))
                    {
                        // Same status rule as the other url-encoded calls, so a body with no
                        // api_status counts as a successful delete.
                        var apiStatus = JObject.Parse(json)["api_status"]?.ToString() ?? "200";
                        if (apiStatus == "200")
                        {
                            var dataObject = JsonConvert.DeserializeObject<DeleteComment>(json);
                            return (200, dataObject);
                        }
                        else
                        {
                            var errorMessage = JsonConvert.DeserializeObject<ErrorObject>(json);
                            await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, json);
                            return (400, errorMessage);
                        }
                    }
                    else
                    {
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, json);
                        return (404, null);
                    }
                }
                catch (System.Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    return (404, e.Message);
                }
            }

            /// <summary>
            /// Unlike its sibling methods, this one fixes action to "report", so the caller cannot
            /// change the operation; the reply is read as ReportComment.
            /// </summary>
            public static async Task<(int respond, object respondObject)> ReportCommentAsync(string id)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn) return (506, Get_String(Resource.String.Lbl_CheckYourInternetConnection)); //Don't Have Internet Connection

                    if (string.IsNullOrEmpty(GetSetting(LicenseKeys.AccessTokenKey))) throw new System.Exception(Get_String(Resource.String.Lbl_YouNeedAPIKey));

                    var dictionary = new[]
                    {
                        new KeyValuePair<string, string>("server_key", GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type",api_v4_function),
                        new KeyValuePair<string, string>("comment_id", id),
                        new KeyValuePair<string, string>("action", "report"), 
                    };

                    var formContent = new FormUrlEncodedContent(dictionary);

                    var response = await Client.PostAsync(Website + "/api/v1/" + "comments" + "?access_token=" + Current.AccessToken, formContent).ConfigureAwait(false);
                    var json = await response.Content.ReadAsStringAsync();
                    if (!string.IsNullOrEmpty(json))
                    {
                        var apiStatus = JObject.Parse(json)["api_status"]?.ToString() ?? "200";
                        // Any api_status other than "200" returns 400 with the parsed ErrorObject
                        // after the form and reply are traced.
                        if (apiStatus == "200")
                        {
                            var dataObject = JsonConvert.DeserializeObject<ReportComment>(json);
                            return (200, dataObject);
                        }
                        else
                        {
                            var errorMessage = JsonConvert.DeserializeObject<ErrorObject>(json);
                            await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, json);
                            return (400, errorMessage);
                        }
                    }
                    else
                    {
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, json);
                        return (404, null);
                    }
                }
                catch (System.Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    return (404, e.Message);
                }
            }

            /// <summary>
            /// Sets a reaction on a comment. reaction is passed through unchanged, type defaults to
            /// reaction_comment, and the reply is read as ReactionComment.
            /// </summary>
            public static async Task<(int respond, object respondObject)> ReactionCommentAsync(string id, string reaction, string type = "reaction_comment")
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn) return (506, Get_String(Resource.String.Lbl_CheckYourInternetConnection)); //Don't Have Internet Connection

                    if (string.IsNullOrEmpty(GetSetting(LicenseKeys.AccessTokenKey))) throw new System.Exception(Get_String(Resource.String.Lbl_YouNeedAPIKey));

                    // The reaction value travels beside the action field; an empty reaction is
                    // still sent as an empty field.
                    var dictionary = new[]
                    {
                        new KeyValuePair<string, string>("server_key", GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type",api_v4_function),
                        new KeyValuePair<string, string>("comment_id", id),
                        new KeyValuePair<string, string>("action", type), 
                        new KeyValuePair<string, string>("reaction", reaction), 
                    };

                    var formContent = new FormUrlEncodedContent(dictionary);

                    var response = await Client.PostAsync(Website + "/api/v1/" + "comments" + "?access_token=" + Current.AccessToken, formContent).ConfigureAwait(false);
                    var json = await response.Content.ReadAsStringAsync();
                    if (!string.IsNullOrEmpty(json))
                    {
                        var apiStatus = JObject.Parse(json)["api_status"]?.ToString() ?? "200";
                        if (apiStatus == "200")
                        {
                            var dataObject = JsonConvert.DeserializeObject<ReactionComment>(json);
                            return (200, dataObject);
                        }
                        else
                        {
                            var errorMessage = JsonConvert.DeserializeObject<ErrorObject>(json);
                            await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, json);
                            return (400, errorMessage);
                        }
                    }
                    else
                    {
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, json);
                        return (404, null);
                    }
                }
                catch (System.Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    return (404, e.Message);
                }
            }

            /// <summary>
            /// Lists the reactions on a comment. Unlike the other methods, the id goes in a field
            /// named "id" rather than comment_id, and type defaults to "comment" as the action.
            /// fetch is sent as one comma-separated string, by default "1,2,3,4,5,6". limit
            /// defaults to "30", and typeReaction and offset default to empty fields that are still
            /// sent. The reply is read as GetCommentReactions.
            /// </summary>
            public static async Task<(int respond, object respondObject)> GetCommentReactionsAsync(string commentId, string type = "comment", string limit = "30", string typeReaction = "", string offset = "", string fetch = "1,2,3,4,5,6")
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn) return (506, Get_String(Resource.String.Lbl_CheckYourInternetConnection)); //Don't Have Internet Connection

                    if (string.IsNullOrEmpty(GetSetting(LicenseKeys.AccessTokenKey))) throw new System.Exception(Get_String(Resource.String.Lbl_YouNeedAPIKey));

                    var dictionary = new[]
                    {
                        new KeyValuePair<string, string>("server_key", GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type",api_v4_function),
                        new KeyValuePair<string, string>("id", commentId),
                        new KeyValuePair<string, string>("action", type), 
                        new KeyValuePair<string, string>("limit", limit), 
                        new KeyValuePair<string, string>("type_reaction", typeReaction), 
                        new KeyValuePair<string, string>("offset", offset), 
                        new KeyValuePair<string, string>("fetch", fetch)
                    };

                    var formContent = new FormUrlEncodedContent(dictionary);

                    // Paging comes only from limit and offset in the body; the URL is the same as
                    // for every other comment call.
                    var response = await Client.PostAsync(Website + "/api/v1/" + "comments" + "?access_token=" + Current.AccessToken, formContent).ConfigureAwait(false);
                    var json = await response.Content.ReadAsStringAsync();
                    if (!string.IsNullOrEmpty(json))
                    {
                        var apiStatus = JObject.Parse(json)["api_status"]?.ToString() ?? "200";
                        if (apiStatus == "200")
                        {
                            var dataObject = JsonConvert.DeserializeObject<GetCommentReactions>(json);
                            return (200, dataObject);
                        }
                        else
                        {
                            var errorMessage = JsonConvert.DeserializeObject<ErrorObject>(json);
                            await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, json);
                            return (400, errorMessage);
                        }
                    }
                    else
                    {
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, json);
                        return (404, null);
                    }
                }
                catch (System.Exception e)
                {
                    // As in the other methods, a 404 from this path carries the exception message
                    // rather than null.
                    ApiTraceLogger.LogException(e);
                    return (404, e.Message);
                }
            }
        }
    }
}
