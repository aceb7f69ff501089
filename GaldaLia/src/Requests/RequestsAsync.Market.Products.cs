/*
 * Creates and edits marketplace products by uploading multipart forms that carry text fields and
 * local image files. Both methods check the license state and the stored access token, build a
 * MultipartFormDataContent with a fresh GUID as its boundary, add one stream part per attachment,
 * and send an HttpRequestMessage with an extra header through ExecuteWithRetry. A 200 reply
 * returns the parsed object, CreateProductObject for add and MessageObject for edit. Other replies
 * are traced with the multipart body and returned as an ErrorObject, and exceptions become a 404
 * with a decoded prefix.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using MimeTypes;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Posts;
using GaldaLia.Classes.Product;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Market
        {
            //========================   Market ======================== 

            #region Market

            public static async Task<(int apiStatus, object respond)> AddProductAsync(string productName, string productDescription, string productPrice, string productLocation, string productCategory, string productCurrency, string productCondition, List<Attachments> attachments = null)
            {
                // The field names for the product values and for the attachment part are decoded
                // at call time; attachments is optional, and a null or empty list sends the text
                // fields only.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 59690)));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 62667)));

                    // A new GUID string serves as the multipart boundary, so each request gets a
                    // separator that is unlikely to appear inside a field value or a file.
                    var guid = Guid.NewGuid();
                    var multiPartContent = new MultipartFormDataContent(guid.ToString())
                    {
                        { new StringContent(InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)), ResourceStringDecoder.DecodeString("", 58443) },

                        { new StringContent(productName), ResourceStringDecoder.DecodeString("", 58837) },
                        { new StringContent(productDescription), ResourceStringDecoder.DecodeString("", 57556) },
                        { new StringContent(productPrice), ResourceStringDecoder.DecodeString("", 61306) },
                        { new StringContent(productLocation), ResourceStringDecoder.DecodeString("", 58503) },
                        { new StringContent(productCategory), ResourceStringDecoder.DecodeString("", 58086) },
                        { new StringContent(productCurrency), ResourceStringDecoder.DecodeString("", 58667) },
                        { new StringContent(productCondition), ResourceStringDecoder.DecodeString("", 61269) },
                    };
                    // Each attachment must be a readable local path, because File.OpenRead throws
                    // for a missing file and that ends in the 404 branch.
                    if (attachments?.Count > 0)
                    {
                        foreach (var media in attachments)
                        {
                            var streamContentImages = new StreamContent(File.OpenRead(media.FileUrl));
                            // The MIME type is looked up from the text after the last dot, so
                            // photo.jpg gives jpg; a path with no dot passes the whole path to
                            // MimeTypeMap.
                            streamContentImages.Headers.ContentType = new MediaTypeHeaderValue(MimeTypeMap.GetMimeType(media.FileUrl?.Split('.')?.LastOrDefault()));
                            // The file name keeps only the last segment after splitting on both
                            // backslash and slash, so C:\img\a.png and /sdcard/a.png both send
                            // a.png.
                            streamContentImages.Headers.ContentDisposition = new ContentDispositionHeaderValue(ResourceStringDecoder.DecodeString("", 61200)) { Name = ResourceStringDecoder.DecodeString("", 63568), FileName = media.FileUrl?.Split('\\')?.LastOrDefault()?.Split('/')?.LastOrDefault() };
                            multiPartContent.Add(streamContentImages);
                        }
                    }

                    // A full HttpRequestMessage is built here instead of calling PostAsync, so
                    // that an extra header can be set on this one request.
                    var request = new HttpRequestMessage
                    {
                        RequestUri = new Uri(InitializeWoWonder.ApiEndpoints.CreateProduct + Current.AccessToken),
                        Method = HttpMethod.Post,
                        Content = multiPartContent,
                    };
                    // Both the header name and its value are decoded strings, added to the request
                    // headers rather than to the content.
                    request.Headers.Add(ResourceStringDecoder.DecodeString("", 62658), ResourceStringDecoder.DecodeString("", 62571));

                    // SendAsync is started and then handed to ExecuteWithRetry with 4, just as the
                    // form-based requests do.
                    var getRespond = await ApiResponseParser.ExecuteWithRetry(ApiResponseParser.Client.SendAsync(request), 4);
                    string respond = await getRespond.Content.ReadAsStringAsync();

                    // A null parse result, as from an empty reply, fails the null-conditional test
                    // and goes to the error path.
                    var derObject = JsonConvert.DeserializeObject<CreateProductObject>(respond);
                    if (derObject?.Status == 200)
                    {
                        return (200, derObject);
                    }

                    var derError = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    // SendMultipartAsync receives the multipart content after it has been sent,
                    // together with the raw reply and a decoded tag.
                    await ApiTraceLogger.SendMultipartAsync(multiPartContent, respond, ResourceStringDecoder.DecodeString("", 61927));
                    return (400, derError);
                }
                catch (Exception ex)
                {
                    // The catch logs under the same decoded tag as the trace above, then joins a
                    // decoded prefix to the exception message.
                    ApiTraceLogger.LogException(ex, ResourceStringDecoder.DecodeString("", 61927), ResourceStringDecoder.DecodeString("", 58682), 99);
                    return (404, ResourceStringDecoder.DecodeString("", 60039) + ex.Message);
                }
            }

            /// <summary>
            /// Here the fields are named in plain text: productId goes out as page_id, the category
            /// as page_category, the sub category as sub_categories, and the token as access_token.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> EditProductAsync(string productId, string productName, string productDescription, string productPrice, string productCategory, string productSubCategory, string productWebsiteUrl, string productAddress, string productPhoneNumber, List<Attachments> attachments = null)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 63286)));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 63339)));

                    var guid = Guid.NewGuid();
                    var multiPartContent = new MultipartFormDataContent(guid.ToString())
                    {
                        { new StringContent(InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)), "access_token" },

                        { new StringContent(productId), "page_id" },
                        { new StringContent(productName), "product_name" },
                        { new StringContent(productDescription), "product_description" },
                        { new StringContent(productPrice), "price" },
                        { new StringContent(productCategory), "page_category" },
                        { new StringContent(productSubCategory), "sub_categories" },
                        { new StringContent(productWebsiteUrl), "product_website_url" },
                        { new StringContent(productAddress), "product_address" },
                        { new StringContent(productPhoneNumber), "product_phone_number" },
                    };

                    // Attachments are optional; with a null or empty list, only the text fields
                    // are sent.
                    if (attachments?.Count > 0)
                    {
                        foreach (var media in attachments)
                        {
                            // Any FileUrl that contains http is skipped, so URL entries are not
                            // streamed and only local files are added as parts.
                            if (media.FileUrl.Contains("http"))
                                continue;

                            // Each stream is opened here and added to the content, which is sent
                            // along with the request.
                            var streamContentImages = new StreamContent(File.OpenRead(media.FileUrl));
                            streamContentImages.Headers.ContentType = new MediaTypeHeaderValue(MimeTypeMap.GetMimeType(media.FileUrl?.Split('.')?.LastOrDefault()));
                            // Every file part uses the same field name, product_attachments, with
                            // its name set to the last segment of the path, as in AddProductAsync.
                            streamContentImages.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data") { Name = "product_attachments", FileName = media.FileUrl?.Split('\\')?.LastOrDefault()?.Split('/')?.LastOrDefault() };
                            multiPartContent.Add(streamContentImages);
                        }
                    }

                    // The edit request goes to ApiEndpoints.EditProduct with Current.AccessToken
                    // appended, as a POST carrying the multipart body.
                    var request = new HttpRequestMessage
                    {
                        RequestUri = new Uri(InitializeWoWonder.ApiEndpoints.EditProduct + Current.AccessToken),
                        Method = HttpMethod.Post,
                        Content = multiPartContent,
                    };
                    // The Access-Token header value comes from a decoded string, not from
                    // Current.AccessToken or the stored token.
                    request.Headers.Add("Access-Token", ResourceStringDecoder.DecodeString("", 61695));

                    var getRespond = await ApiResponseParser.ExecuteWithRetry(ApiResponseParser.Client.SendAsync(request), 4);
                    string respond = await getRespond.Content.ReadAsStringAsync();

                    // A successful edit is parsed as MessageObject rather than
                    // CreateProductObject.
                    var derObject = JsonConvert.DeserializeObject<MessageObject>(respond);
                    if (derObject?.Status == 200)
                    {
                        return (200, derObject);
                    }

                    var derError = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    // Non-200 replies are traced under the editPageRequest tag, the same tag the
                    // catch block logs with.
                    await ApiTraceLogger.SendMultipartAsync(multiPartContent, respond, "editPageRequest");
                    return (400, derError);
                }
                catch (Exception ex)
                {
                    // Exceptions from file access, sending or parsing all land here and return a
                    // decoded prefix followed by the message.
                    ApiTraceLogger.LogException(ex, "editPageRequest", ResourceStringDecoder.DecodeString("", 57758), 423);
                    return (404, ResourceStringDecoder.DecodeString("", 59796) + ex.Message);
                }
            }

            #endregion
        }
    }
}
