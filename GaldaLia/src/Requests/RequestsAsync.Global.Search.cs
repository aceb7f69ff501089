/*
 * Sends two authenticated POST calls and turns each server reply into a (status, payload) pair:
 * 200 with the parsed MessageObject, 400 with an ErrorObject, or 404 with the exception text. Both
 * methods first require ApiTraceLogger.LicenseState.IsLoggedIn and a stored access-token setting,
 * and throw otherwise so the shared catch block reports the refusal. PostRequest builds multipart
 * content with optional video and image parts and sends it once through ApiResponseParser.Client
 * with a cookie header. SearchOnSiteAsync form-encodes the caller's pairs and posts them through
 * ExecuteWithRetry. A non-200 reply is passed with the request body to ApiTraceLogger before the
 * method returns.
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
using MimeTypes;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Global
        {
            //##################################################################
            //
            //                         ALL WORKFLOWS
            //
            //##################################################################

            public static async Task<(int apiStatus, dynamic respond)> PostRequest(string text, string pageId, string filePath, string filePathImg)
            {
                // Failures below, including the two guard throws, end in the catch, so a refused
                // or failed call comes back as status 404 with the message instead of an
                // exception.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("NotLoggedIn"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("AccessTokenMissing"));

                    // The new GUID string becomes the multipart boundary, a value unlikely to
                    // appear inside any part.
                    var guid = Guid.NewGuid();
                    //Prepare the http request  
                    using var content = new MultipartFormDataContent(guid.ToString())
                    {
                        //Send data >> multipart/form-data;
                        {new StringContent(InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)), "access_token"},
                        {new StringContent(text), "text"},
                        {new StringContent(pageId), "postPrivacy"} ,
                    };
                    // Both file parts are optional; a null or empty path skips that part, so a
                    // text-only post carries just the three string fields.
                    if (!string.IsNullOrEmpty(filePath))
                    {
                        // The MIME type comes from the text after the last dot, so
                        // "C:\\clips\\trip.mp4" gives "mp4"; a path with no dot hands the whole
                        // path to GetMimeType.
                        var stream = new StreamContent(File.OpenRead(filePath)) { Headers = { ContentType = new MediaTypeHeaderValue(MimeTypeMap.GetMimeType(filePath.Split('.').LastOrDefault())) } };
                        // The file name is cut on both separators in turn: "C:\\clips\\trip.mp4"
                        // becomes "trip.mp4" at the first split, while "/sd/trip.mp4" passes the
                        // first split unchanged and becomes "trip.mp4" at the second.
                        stream.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data") { Name = "video", FileName = filePath.Split('\\').LastOrDefault()?.Split('/').LastOrDefault() };
                        content.Add(stream);
                    }
                    if (!string.IsNullOrEmpty(filePathImg))
                    {
                        var stream = new StreamContent(File.OpenRead(filePathImg)) { Headers = { ContentType = new MediaTypeHeaderValue(MimeTypeMap.GetMimeType(filePathImg.Split('.').LastOrDefault())) } };
                        // The image is sent under the indexed field name postPhotos[0], so one
                        // call carries at most one image.
                        stream.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data") { Name = "postPhotos[0]", FileName = filePathImg.Split('\\').LastOrDefault()?.Split('/').LastOrDefault() };
                        content.Add(stream);
                    }

                    //Create request to WebServices 
                    var request = new HttpRequestMessage
                    {
                        RequestUri = new Uri(InitializeWoWonder.ApiEndpoints.PostRequestUrl + Current.AccessToken),
                        Method = HttpMethod.Post,
                        Content = content,
                    };
                    // The cookie is built for each request by GetRans.SetCookie; this request is
                    // sent once, without the ExecuteWithRetry wrapper the other calls use.
                    request.Headers.Add("Cookie", new[] { GetRans.SetCookie() });

                    //Sending a request to the server and waiting for a response  
                    var response = await ApiResponseParser.Client.SendAsync(request);

                    //The waiting response from the server is arriving  
                    var result = await response.Content.ReadAsStringAsync();

                    // A null result, as from an empty body, fails the Status check and goes to the
                    // error branch; a body that is not JSON makes DeserializeObject throw into the
                    // catch.
                    var data = JsonConvert.DeserializeObject<MessageObject>(result);
                    if (data?.Status == 200)
                    {
                        return (200, data);
                    }
                    else
                    {
                        var error = JsonConvert.DeserializeObject<ErrorObject>(result);
                        // The multipart content can still be traced here because the using
                        // declaration disposes it only when the method exits.
                        await ApiTraceLogger.SendMultipartAsync(content, result, "StoryOptionsUtils");
                        return (400, error);
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "StoryOptionsUtils", "AddStoryAsync", 1799);
                    return (404, "Exception: " + e.Message);
                }
            }


            /// <summary>
            /// Each pair in dictionary is added after access_token in the dictionary's enumeration
            /// order; a null dictionary makes Select throw, which returns 404.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> SearchOnSiteAsync(Dictionary<string, string> dictionary)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("NotLoggedIn"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("AccessTokenMissing"));

                    var fields = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                    };
                    fields.AddRange(dictionary.Select(pair => new KeyValuePair<string, string>(pair.Key, pair.Value)));

                    var formContent = new FormUrlEncodedContent(fields);

                    // The lambda lets ExecuteWithRetry call PostAsync again if it needs to, and
                    // every such call posts the same formContent object.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.SearchOnSiteUrl + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();

                    var data = JsonConvert.DeserializeObject<MessageObject>(respond);
                    if (data?.Status == 200)
                    {
                        // LicenseState is read again after the awaits because it can change while
                        // the request is in flight; a change turns a 200 reply into a 404 result
                        // through the catch.
                        if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                            throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("NotLoggedIn"));

                        return (200, data);
                    }
                    else
                    {
                        var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "SearchManagerAsync");
                        return (400, error);
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "SearchManagerAsync", "SearchOnSiteAsync", 1666);
                    return (404, e.Message);
                }
            }
        }
    }
}
