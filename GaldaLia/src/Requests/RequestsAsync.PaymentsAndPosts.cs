/*
 * Wraps payment calls for invoices and bank receipts, and post calls for actions, details, feeds,
 * sharing, reactions, polls and memories, each as one POST whose reply becomes a (status, object)
 * tuple. The two payment methods use the license and access-token checks, the ExecuteWithRetry
 * helper and the ApiTraceLogger reporting used elsewhere in Payments. The Posts methods skip those
 * checks and post once through Client.Client3_0, where Client is an alias of ApiResponseParser.
 * Each Posts method reads the reply with JObject.Parse and compares api_status, or message, with a
 * fixed text to choose between a typed result at 200 and an ErrorObject at 400. They report
 * exceptions through Methods.DisplayReportResultTrack and return (404, "Error: " plus the
 * message).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Posts;
using GaldaLia.Classes.User;
using System.IO;
using MimeTypes;
using Client = ApiResponseParser;



namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {

        //########## Payments ##########
        public static partial class Payments
        {
            /// <summary>
            /// Sends type "approve" and the given id, along with the access token as "s" and one
            /// field whose name and value come from ResourceStringDecoder.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> SetPayInvoiceAsync(string id)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 60974)));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 58061)));

                    var dataPost = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("s", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 57642), ResourceStringDecoder.DecodeString("", 60326)),
                        new KeyValuePair<string, string>("type", "approve"),
                        new KeyValuePair<string, string>("id", id),
                    };
                    var formUrlEncodedContent = new FormUrlEncodedContent(dataPost);
                    // The form goes to ApiBaseUrl with Current.AccessToken appended, through
                    // ExecuteWithRetry with 4 as its second argument; the lambda reuses the same
                    // form content.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.ApiBaseUrl + Current.AccessToken, formUrlEncodedContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();

                    var data = JsonConvert.DeserializeObject<MessageObject>(respond);
                    if (data.Status == 200)
                    {
                        // The license is read again after the reply, so a state that changed
                        // during the request turns this success into 404.
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 60974)));

                        return (200, data);
                    }

                    // Non-200 replies are parsed again as ErrorObject, and the sent form plus the
                    // raw body go to ApiTraceLogger before the 400 is returned.
                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formUrlEncodedContent, respond, ResourceStringDecoder.DecodeString("", 62272));
                    return (400, error);

                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 62272), ResourceStringDecoder.DecodeString("", 63212), 1285);
                    return (404, $"Error: {e.Message}");
                }
            }

            /// <summary>
            /// Uploads the file at path as multipart form data, together with page_id (taken from
            /// id), file_name (taken from description) and one or two fields chosen by type. A
            /// missing or unreadable file throws in File.OpenRead and yields 404.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> SetRequestBankReceiptAsync(string id, string description, string type, string value, string path)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 63511)));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 58954)));

                    var dataPost = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("s", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("page_id", id),
                        new KeyValuePair<string, string>("file_name", description)
                    };

                    // type is handled in three cases: the first match adds one field holding type,
                    // the second adds that same field plus a second field holding value, and
                    // anything else puts type under a different field name. value is sent only in
                    // the second case.
                    if (type == ResourceStringDecoder.DecodeString("", 58782))
                    {
                        dataPost.Add(new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 61222), type));
                    }
                    else if (type == ResourceStringDecoder.DecodeString("", 60610))
                    {
                        dataPost.Add(new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 61222), type));
                        dataPost.Add(new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 58845), value));
                    }
                    else
                    {
                        dataPost.Add(new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 59286), type));
                    }

                    // The file name is the last segment after splitting on both slash kinds, and
                    // the extension is whatever follows the last '.'. So C:\docs\receipt.png gives
                    // "receipt.png" and "png", while a path with no dot passes the whole path to
                    // MimeTypeMap.
                    var fileName = path.Split('\\', '/').Last();
                    var mimeType = MimeTypeMap.GetMimeType(path.Split('.').Last());

                    // The file is opened before the request is built, so an open failure ends in
                    // the catch before anything is sent.
                    var stream = new StreamContent(File.OpenRead(path));
                    stream.Headers.ContentType = new MediaTypeHeaderValue(mimeType);
                    stream.Headers.ContentDisposition = new ContentDispositionHeaderValue(ResourceStringDecoder.DecodeString("", 63351))
                    {
                        Name = ResourceStringDecoder.DecodeString("", 57950),
                        FileName = fileName
                    };

                    // A new GUID serves as the multipart boundary, so each request gets a fresh
                    // one.
                    var content = new MultipartFormDataContent(Guid.NewGuid().ToString());

                    // Each text field becomes its own part, named by its key; the file part is
                    // added last with its own content type, disposition, name and file name.
                    foreach (var postData in dataPost)
                        content.Add(new StringContent(postData.Value), postData.Key);

                    content.Add(stream);

                    var request = new HttpRequestMessage
                    {
                        RequestUri = new Uri(InitializeWoWonder.ApiEndpoints.PostActionsUrl + Current.AccessToken),
                        Method = HttpMethod.Post,
                        Content = content
                    };
                    // One extra header, with name and value from ResourceStringDecoder, is set on
                    // this request only, not on the shared client's default headers.
                    request.Headers.Add(ResourceStringDecoder.DecodeString("", 59528), new[] { ResourceStringDecoder.DecodeString("", 62710) });

                    // ExecuteWithRetry receives the task returned by SendAsync here, not a lambda,
                    // so the send has already started when the helper gets it.
                    var response = await ApiResponseParser.ExecuteWithRetry(ApiResponseParser.Client.SendAsync(request), 4);
                    var respond = await response.Content.ReadAsStringAsync();

                    // An empty body counts as failure: the multipart content and the empty reply
                    // go to ApiTraceLogger, and the result is 404 with a decoded prefix.
                    if (string.IsNullOrEmpty(respond))
                    {
                        await ApiTraceLogger.SendMultipartAsync(content, respond, ResourceStringDecoder.DecodeString("", 59028));
                        return (404, ResourceStringDecoder.DecodeString("", 62655) + respond);
                    }

                    // A non-JSON body throws in JObject.Parse and ends in the catch as 404; a
                    // missing field falls back to a decoded default before the comparison below,
                    // which then gives 400.
                    var respondObject = JObject.Parse(respond);
                    var message = respondObject[ResourceStringDecoder.DecodeString("", 60719)]?.ToString() ?? ResourceStringDecoder.DecodeString("", 59632);

                    if (message == ResourceStringDecoder.DecodeString("", 58703))
                    {
                        var data = JsonConvert.DeserializeObject<MessageObject>(respond);
                        return (200, data);
                    } 
                    // Any other message is parsed as ErrorObject and logged with the multipart
                    // content before the 400 result.
                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendMultipartAsync(content, respond, ResourceStringDecoder.DecodeString("", 59028));
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 59028), ResourceStringDecoder.DecodeString("", 58437), 121);
                    return (404, $"Error: {e.Message}");
                }
            }
        }

        //########## Posts ##########
        public static partial class Posts
        {
            /// <summary>
            /// No license or token-setting check comes before this request, unlike the Payments
            /// methods; reaction, text and privacyType default to empty, and privacyType is never
            /// added to the form.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> PostActionsAsync(string postId, string action, string reaction = "", string text = "", string privacyType = "")
            {
                try
                {
                    
                    var dataPost = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("s", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("post_id", postId),
                        new KeyValuePair<string, string>("action", action),
                    };
                    // text is compared with two values read from settings. If it equals the
                    // "text_get_added" value only reaction is sent; if it equals the
                    // "text_add_list" value both reaction and text are sent; any other text sends
                    // only text, dropping reaction. If both settings hold the same value, the
                    // first branch wins.
                    if (text == InitializeWoWonder.ApiUtilities.GetSetting("text_get_added"))
                    {
                        dataPost.Add(new KeyValuePair<string, string>("reaction", reaction));
                    }
                    else if (text == InitializeWoWonder.ApiUtilities.GetSetting("text_add_list"))
                    {
                        dataPost.Add(new KeyValuePair<string, string>("reaction", reaction));
                        dataPost.Add(new KeyValuePair<string, string>("text", text));
                    }
                    else
                    {
                        dataPost.Add(new KeyValuePair<string, string>("text", text));
                    }

                    var formUrlEncodedContent = new FormUrlEncodedContent(dataPost);
                    // Posted once through Client.Client3_0 to PostActionsUrl with
                    // Current.AccessToken appended, with no retry wrapper.
                    var response = await Client.Client3_0.PostAsync(InitializeWoWonder.ApiEndpoints.PostActionsUrl + Current.AccessToken, formUrlEncodedContent);
                    var respond = await response.Content.ReadAsStringAsync();

                    var respondObject = JObject.Parse(respond);
                    // A missing "message" field is replaced by "Unsuccessfully", so only an exact
                    // "Successfully" gives 200; everything else, including a reply without the
                    // field, gives 400.
                    var message = respondObject["message"] ?? "Unsuccessfully";

                    if (message.ToString() == "Successfully")
                    {
                        var data = JsonConvert.DeserializeObject<MessageObject>(respond);
                        return (200, data);
                    }
                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    
                    return (400, error);

                }  
                catch (Exception e)
                {
                    // Errors here go to Methods.DisplayReportResultTrack rather than
                    // ApiTraceLogger, and the sent form is not forwarded anywhere.
                    Methods.DisplayReportResultTrack(e);
                    return (404, "Error: " + e.Message);
                }
            }
            

            /// <summary>
            /// fetch is one comma-separated field; the default asks for post data, comments,
            /// wondered users and liked users in a single call.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> GetPostDataAsync(string postId, string fetch = "post_data,post_comments,post_wondered_users,post_liked_users", string addView = "")
            {
                try
                {
                    
                    var dataPost = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("s", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("post_id", postId),
                        new KeyValuePair<string, string>("fetch", fetch),
                    };

                    // add_view is sent only when a value is given; an empty string leaves the
                    // field out entirely.
                    if (!string.IsNullOrEmpty(addView))
                    {
                        dataPost.Add(new KeyValuePair<string, string>("add_view", addView));
                    }

                    var formUrlEncodedContent = new FormUrlEncodedContent(dataPost);
                    var response = await Client.Client3_0.PostAsync( InitializeWoWonder.ApiEndpoints.GetPostDataUrl + Current.AccessToken, formUrlEncodedContent);
                    var respond = await response.Content.ReadAsStringAsync();

                    var respondObject = JObject.Parse(respond);
                    // api_status is compared as text, so both a numeric 200 and the string "200"
                    // in the JSON match, because JValue.ToString gives the bare value.
                    var apiStatus = respondObject["api_status"]?.ToString();

                    if (apiStatus == "200")
                    {
                        var data = JsonConvert.DeserializeObject<GetPostDataObject>(respond);
                        return (200, data);
                    }
                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    
                    return (400, error);

                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (404, "Error: " + e.Message);
                }
            }


            /// <summary>
            /// limit defaults to "32" and type to "get_news_feed" and both are always sent; the
            /// other parameters are added only when they carry a value.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> GetGlobalPost(string limit = "32", string offset = "0", string type = "get_news_feed", string id = "", string hash = "", string filter = "",string adId = "", string postType = "")
            {
                try
                {
                    var dataPost = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("s", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("type", type)
                    };

                    // offset and id are left out when empty or "0", so a first-page request with
                    // offset "0" sends no offset field.
                    if (!string.IsNullOrEmpty(offset) && offset != "0")
                        dataPost.Add(new KeyValuePair<string, string>("offset", offset));

                    if (!string.IsNullOrEmpty(id) && id != "0")
                        dataPost.Add(new KeyValuePair<string, string>("id", id));

                    // filter adds at most one fixed flag from these cases; matching is exact and
                    // case-sensitive, so "following" matches no case and falls to default.
                    switch (filter)
                    {
                        case "Following":
                            dataPost.Add(new KeyValuePair<string, string>("following", "yes"));
                            break;
                        case "Group":
                            dataPost.Add(new KeyValuePair<string, string>("group", "yes"));
                            break;
                        case "Page":
                            dataPost.Add(new KeyValuePair<string, string>("page", "yes"));
                            break;
                        case "Boosted":
                            dataPost.Add(new KeyValuePair<string, string>("boosted", "yes"));
                            break;
                        case "Liked":
                            dataPost.Add(new KeyValuePair<string, string>("liked", "yes"));
                            break;
                        case "Search Explore":
                            // This case adds offset "0" itself. Because offset is skipped above
                            // only when it is empty or "0", a non-zero offset combined with this
                            // filter sends two offset fields: offset "20" sends offset=20 and
                            // offset=0.
                            dataPost.Add(new KeyValuePair<string, string>("offset", "0"));
                            dataPost.Add(new KeyValuePair<string, string>("active", "no"));
                            break;
                        default:
                            // Both prefix checks run independently, and Replace strips every
                            // occurrence. So "Search_for__cats" sends search=cats, "Hashtag_news"
                            // sends hashtag=news, and a filter holding both prefixes sends both
                            // fields. A null filter reaches this branch and throws on Contains,
                            // ending as 404.
                            if (filter.Contains("Search_for__"))
                            {
                                var filterString = filter.Replace("Search_for__", "");
                                dataPost.Add(new KeyValuePair<string, string>("search", filterString));
                            }
                            if (filter.Contains("Hashtag_"))
                            {
                                var filterString = filter.Replace("Hashtag_", "");
                                dataPost.Add(new KeyValuePair<string, string>("hashtag", filterString));
                            }
                            break;
                    }

                    // hash, ad_id and post_type are appended after the filter fields and only when
                    // non-empty.
                    if (!string.IsNullOrEmpty(hash))
                        dataPost.Add(new KeyValuePair<string, string>("hash", hash));

                    if (!string.IsNullOrEmpty(adId))
                        dataPost.Add(new KeyValuePair<string, string>("ad_id", adId));

                    if (!string.IsNullOrEmpty(postType))
                        dataPost.Add(new KeyValuePair<string, string>("post_type", postType));

                    var formUrlEncodedContent = new FormUrlEncodedContent(dataPost);
                    // Sent once through Client.Client3_0 to GlobalPostsUrl with
                    // Current.AccessToken appended; a network failure or non-JSON reply goes to
                    // the catch as 404.
                    var response = await Client.Client3_0.PostAsync(InitializeWoWonder.ApiEndpoints.GlobalPostsUrl + Current.AccessToken, formUrlEncodedContent);
                    var respond = await response.Content.ReadAsStringAsync();

                    var respondObject = JObject.Parse(respond);
                    var apiStatus = respondObject["api_status"]?.ToString();

                    if (apiStatus == "200")
                    {
                        var data = JsonConvert.DeserializeObject<GetGlobalPostsObject>(respond);
                        return (200, data);
                    }
                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    
                    return (400, error);
                }  
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (404, "Error: " + e.Message);
                }
            }
            

            /// <summary>
            /// offset, lastTotal and id are added only when non-empty, so with the defaults only
            /// the token and limit "32" are sent; last_total appears only in this method's form.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> GetPopularPost(string limit = "32", string offset = "", string lastTotal = "", string id = "")
            {
                try
                {
                    var dataPost = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("s", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("limit", limit)
                    };

                    if (!string.IsNullOrEmpty(offset))
                    {
                        dataPost.Add(new KeyValuePair<string, string>("offset", offset));
                    }

                    if (!string.IsNullOrEmpty(lastTotal))
                    {
                        dataPost.Add(new KeyValuePair<string, string>("last_total", lastTotal));
                    }

                    if (!string.IsNullOrEmpty(id))
                    {
                        dataPost.Add(new KeyValuePair<string, string>("id", id));
                    }

                    var formUrlEncodedContent = new FormUrlEncodedContent(dataPost);
                    var response = await Client.Client3_0.PostAsync(InitializeWoWonder.ApiEndpoints.PopularPostsUrl + Current.AccessToken, formUrlEncodedContent);
                    var respond = await response.Content.ReadAsStringAsync();

                    var respondObject = JObject.Parse(respond);
                    var apiStatus = respondObject["api_status"]?.ToString();

                    if (apiStatus == "200")
                    {
                        // A 200 reply is read as GetGlobalPostsObject, the same type the news feed
                        // uses.
                        var data = JsonConvert.DeserializeObject<GetGlobalPostsObject>(respond);
                        return (200, data);
                    }
                    {
                        // This bare block is just a scope; control reaches it whenever api_status
                        // is not "200".
                        var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                        
                        return (400, error);
                    }
                }  
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (404, "Error: " + e.Message);
                }
            }
            

            /// <summary>
            /// The form carries only the access token as "s"; this method and GetLivePost differ
            /// only in the endpoint they post to.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> GetBoostedPost()
            {
                try
                {
                   
                    var dataPost = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("s", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey))
                    };

                    var formUrlEncodedContent = new FormUrlEncodedContent(dataPost);
                    var response = await Client.Client3_0.PostAsync(InitializeWoWonder.ApiEndpoints.BoostedPostsUrl + Current.AccessToken, formUrlEncodedContent);
                    var respond = await response.Content.ReadAsStringAsync();

                    var respondObject = JObject.Parse(respond);
                    var apiStatus = respondObject["api_status"]?.ToString();

                    if (apiStatus == "200")
                    {
                        var data = JsonConvert.DeserializeObject<GetGlobalPostsObject>(respond);
                        return (200, data);
                    }
                    {
                        // As in GetPopularPost, this block runs for any non-"200" status and
                        // parses the reply as ErrorObject.
                        var error = JsonConvert.DeserializeObject<ErrorObject>(respond);

                        return (400, error);
                    }
                }  
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (404, "Error: " + e.Message);
                }
            }

            
            /// <summary>
            /// Same request and parsing as GetBoostedPost, posted to LivePostsUrl, with the 200
            /// reply read as GetGlobalPostsObject.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> GetLivePost()
            {
                try
                {
                   
                    var dataPost = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("s", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey))
                    };

                    var formUrlEncodedContent = new FormUrlEncodedContent(dataPost);
                    var response = await Client.Client3_0.PostAsync(InitializeWoWonder.ApiEndpoints.LivePostsUrl + Current.AccessToken, formUrlEncodedContent);
                    var respond = await response.Content.ReadAsStringAsync();

                    var respondObject = JObject.Parse(respond);
                    var apiStatus = respondObject["api_status"]?.ToString();

                    if (apiStatus == "200")
                    {
                        var data = JsonConvert.DeserializeObject<GetGlobalPostsObject>(respond);
                        return (200, data);
                    }
                    {
                        var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                        
                        return (400, error);
                    }
                }  
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (404, "Error: " + e.Message);
                }
            }
             

            /// <summary>
            /// With an empty postId, the value of type is sent as a "url" field and text is not
            /// sent. With a postId, text is sent only when type is "share" (otherwise as an empty
            /// text field), followed by type and post_id.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> SharePostToAsync(string postId, string id, string type, string text)
            {
                try
                {
                    
                    var dataPost = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("s", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("id", id)
                    };
                    if (string.IsNullOrEmpty(postId))
                    {
                        dataPost.Add(new KeyValuePair<string, string>("url", type));
                    }
                    else
                    {
                        dataPost.Add(new KeyValuePair<string, string>("text", type == "share" ? text : ""));
                        dataPost.Add(new KeyValuePair<string, string>("type", type));
                        dataPost.Add(new KeyValuePair<string, string>("post_id", postId));
                    }

                    var formUrlEncodedContent = new FormUrlEncodedContent(dataPost);
                    // The URL comes from Methods.GetApiUrl.GetUrlType("share"), and unlike the
                    // other calls here this method does not append Current.AccessToken.
                    var response = await Client.Client3_0.PostAsync(Methods.GetApiUrl.GetUrlType("share"), formUrlEncodedContent);
                    var respond = await response.Content.ReadAsStringAsync();

                    
                    var respondObject = JObject.Parse(respond);
                    var apiStatus = respondObject["api_status"]?.ToString();

                    if (apiStatus == "200")
                    {
                        // A 200 reply is read as ShareObject.
                        var data = JsonConvert.DeserializeObject<ShareObject>(respond);
                        return (200, data);
                    }
                     
                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    
                    return (400, error);

                }  
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (404, "Error: " + e.Message);
                }
            }
            

            /// <summary>
            /// limit defaults to "30" and fetch to "1,2,3,4,5,6", and both are sent as given.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> GetPostReactionsAsync(string postId, string limit = "30", string typeReaction = "", string offset = "", string fetch = "1,2,3,4,5,6")
            {
                try
                {
                    var dataPost = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("s", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("post_id", postId),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("fetch", fetch)
                    }; 

                    // Only the six listed reaction names add a type field; any other value,
                    // including the default empty string, sends no type.
                    switch (typeReaction)
                    {
                        case "like":
                            dataPost.Add(new KeyValuePair<string, string>("type", "like"));
                            break;
                        case "love":
                            dataPost.Add(new KeyValuePair<string, string>("type", "love"));
                            break;
                        case "haha":
                            dataPost.Add(new KeyValuePair<string, string>("type", "haha"));
                            break;
                        case "wow":
                            dataPost.Add(new KeyValuePair<string, string>("type", "wow"));
                            break;
                        case "sad":
                            dataPost.Add(new KeyValuePair<string, string>("type", "sad"));
                            break;
                        case "angry":
                            dataPost.Add(new KeyValuePair<string, string>("type", "angry"));
                            break;
                    }

                    // offset is added only when non-empty, after any type field.
                    if (!string.IsNullOrEmpty(offset))
                    {
                        dataPost.Add(new KeyValuePair<string, string>("offset", offset));
                    }

                    var content = new FormUrlEncodedContent(dataPost);
                    var response = await Client.Client3_0.PostAsync(InitializeWoWonder.ApiEndpoints.PostReactionsUrl + Current.AccessToken, content);
                    string responseString = await response.Content.ReadAsStringAsync();

                    // A non-JSON body throws in JObject.Parse and ends as 404; otherwise
                    // api_status decides between the two branches as in the other Posts methods.
                    var respondObject = JObject.Parse(responseString);
                    var apiStatus = respondObject["api_status"]?.ToString();

                    if (apiStatus == "200")
                    {
                        var data = JsonConvert.DeserializeObject<GetPostReactionsObject>(responseString);
                        return (200, data);
                    } 
                    else
                    {
                        var error = JsonConvert.DeserializeObject<ErrorObject>(responseString);
                        
                        return (400, error);
                    }
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (404, "Error: " + e.Message);
                }
            }

            /// <summary>
            /// Posts only the token and poll_id to VotePollUrl with Current.AccessToken appended; a
            /// 200 reply is deserialized as GetPostReactionsObject, the same type the reactions
            /// list uses.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> AddPollPostAsync(string pollId)
            {
                try
                {
                   
                    var dataPost = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("s", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("poll_id", pollId), 
                    };

                    var formUrlEncodedContent = new FormUrlEncodedContent(dataPost);
                    var response = await Client.Client3_0.PostAsync(InitializeWoWonder.ApiEndpoints.VotePollUrl + Current.AccessToken, formUrlEncodedContent);
                    var respond = await response.Content.ReadAsStringAsync();

                    var respondObject = JObject.Parse(respond);
                    var apiStatus = respondObject["api_status"]?.ToString();

                    if (apiStatus == "200")
                    {
                        var data = JsonConvert.DeserializeObject<GetPostReactionsObject>(respond);
                        return (200, data);
                    }
                    {
                        // This block runs for any api_status other than "200" and returns the
                        // reply as ErrorObject.
                        var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                        
                        return (400, error);
                    }
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (404, "Error: " + e.Message);
                }
            }
             
            /// <summary>
            /// type defaults to "all" and is sent as given to MemoriesUrl; a 200 reply is read as
            /// GetLatestPostActiveObject.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> FetchMemoriesPostAsync(string type = "all")
            {
                try
                {
                   
                    var dataPost = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("s", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", type)
                    };

                    var formUrlEncodedContent = new FormUrlEncodedContent(dataPost);
                    var response = await Client.Client3_0.PostAsync(InitializeWoWonder.ApiEndpoints.MemoriesUrl + Current.AccessToken, formUrlEncodedContent);
                    var respond = await response.Content.ReadAsStringAsync();

                    var respondObject = JObject.Parse(respond);
                    var apiStatus = respondObject["api_status"]?.ToString();

                    if (apiStatus == "200")
                    {
                        var data = JsonConvert.DeserializeObject<GetLatestPostActiveObject>(respond);
                        return (200, data);
                    }
                    {
                        // This block runs for any api_status other than "200"; like the other
                        // Posts methods, it forwards nothing to ApiTraceLogger.
                        var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                        
                        return (400, error);
                    }
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (404, "Error: " + e.Message);
                }
            }
        }

    }
}
