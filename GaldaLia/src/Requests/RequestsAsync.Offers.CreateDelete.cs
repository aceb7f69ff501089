/*
 * Creates and deletes offers by posting to the BaseUrl2 endpoint with Current.AccessToken
 * appended. Deletion uses a URL-encoded form; creation uses a multipart form that includes an
 * image file. Both methods check the license state and the stored access-token setting, and both
 * send the token plus a type field naming the action. They return 200 with the parsed object, 400
 * with an ErrorObject after ApiTraceLogger records the request and reply, or 404 with an "Error: "
 * message from a caught exception. The Exception and String aliases are needed because the
 * imported Java.Lang namespace defines types with the same names.
 */
using Java.Lang;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Offers;
using GaldaLia.Classes.Posts;
using MimeTypes;
using InitializeBriteRio = GaldaLia.InitializeWoWonder;
using Debug = System.Diagnostics.Debug;
using Exception = System.Exception;
using MediaTypeHeaderValue = System.Net.Http.Headers.MediaTypeHeaderValue;
using String = System.String;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Offers
        {
            #region Offers 
            /// <summary>
            /// Returns 200 only when the body parses and its Status field is 200; CreateOfferAsync
            /// tests ApiStatus instead.
            /// </summary>
            public static async Task<(int Code, object Data)> DeleteOfferAsync(string id)
            {
                try
                {
                    // An invalid license is reported with the AppTools.NoInternetConnection text,
                    // so a 404 carrying that message does not by itself mean the device is
                    // offline.
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(AppTools.NoInternetConnection);

                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(AppTools.PleaseCheckYourAccessToken);

                    // A Dictionary is used because the three keys are fixed and distinct.
                    // access_token holds the stored token from GetToken, not Current.AccessToken.
                    var postData = new Dictionary<string, string>
                    {
                        {"access_token", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)},
                        {"type", "delete_offer"},
                        {"id", id}
                    };

                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(postData);

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.BaseUrl2 + Current.AccessToken, formContent), 4);
                    string respond = await response.Content.ReadAsStringAsync();
                    var respondObject = JsonConvert.DeserializeObject<MessageOfferObject>(respond);
                    if (respondObject?.Status == 200)
                    {
                        return (200, respondObject);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    // nameof keeps the logged name in step with the method if it is renamed.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, nameof(DeleteOfferAsync));

                    return (400, error);
                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception, nameof(DeleteOfferAsync), "/offers/delete", 224);
                    return (404, "Error: " + exception.Message);
                }
            }

            /// <summary>
            /// create supplies the offer's own fields as text parts, and image is a local file path
            /// uploaded as the avatar part.
            /// </summary>
            public static async Task<(int Code, object Data)> CreateOfferAsync(Dictionary<string, string> create, string image)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(AppTools.NoInternetConnection);

                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(AppTools.PleaseCheckYourAccessToken);

                    // A null or empty path throws here and comes back as 404 with "Error: Please
                    // check your details".
                    if (string.IsNullOrEmpty(image))
                        throw new Exception("Please check your details");

                    List<KeyValuePair<String, String>> formList = new List<KeyValuePair<String, String>>
                    {
                        new KeyValuePair<String, String>("access_token", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<String, String>("type", "create_offer")
                    };

                    // Caller fields are appended after access_token and type. A List keeps
                    // duplicates, so a caller key such as type is sent as a second part instead of
                    // replacing the first.
                    formList.AddRange(create.Select(keyValue => new KeyValuePair<string, string>(keyValue.Key, keyValue.Value)));

                    // The file is opened by path, so a missing or unreadable file throws here and
                    // is returned as 404.
                    Stream stream = File.OpenRead(image);
                    // Only a backslash counts as a separator. For C:\pics\deal.jpg the file name
                    // is deal.jpg, and the extension passed to MimeTypeMap is jpg.
                    var fileName = image.Split('\\').Last();
                    string fileType = MimeTypeMap.GetMimeType(image.Split('.').Last());
                    var content = new StreamContent(stream);
                    content.Headers.ContentType = new MediaTypeHeaderValue(fileType);
                    content.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                    {
                        Name = "avatar",
                        FileName = fileName
                    };

                    // A new GUID boundary for each request makes it very unlikely the separator
                    // appears in any field or in the image bytes.
                    var boundary = Guid.NewGuid().ToString();
                    MultipartFormDataContent multipartFormDataContent = new MultipartFormDataContent(boundary);

                    // Text fields are added first, in list order, and the file part last, so
                    // access_token and type come before the image in the body.
                    foreach (var keyValue in formList)
                    {
                        multipartFormDataContent.Add(new StringContent(keyValue.Value), keyValue.Key);
                    }
                    multipartFormDataContent.Add(content);

                    var request = new HttpRequestMessage
                    {
                        RequestUri = new Uri(InitializeBriteRio.ApiEndpoints.BaseUrl2 + Current.AccessToken),
                        Method = HttpMethod.Post,
                        Content = multipartFormDataContent
                    };
                    request.Headers.Add("Application", new[] { "YOUR_APPLICATION_KEY" });

                    var response = await ApiResponseParser.ExecuteWithRetry(ApiResponseParser.Client.SendAsync(request), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    var respondObject = JsonConvert.DeserializeObject<CreateOfferObject>(respond);
                    // Success is tested on ApiStatus. A null parse result or any other value falls
                    // through to the error path.
                    if (respondObject?.ApiStatus == 200)
                    {
                        return (200, respondObject);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    // Multipart bodies go to SendMultipartAsync rather than the form logger the
                    // URL-encoded requests use.
                    await ApiTraceLogger.SendMultipartAsync(multipartFormDataContent, respond, "CreateHolaAsync");
                    return (400, error);
                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception, "CreateHolaAsync", "/aj/market/create", 140);
                    return (404, "Error: " + exception.Message);
                }
            }

            #endregion
        }
    }
}
