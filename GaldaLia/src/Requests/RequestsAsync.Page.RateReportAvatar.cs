/*
 * Sends three page actions to the server: a rating with a review, a report, and a new avatar
 * image. Each one first checks the license state and a stored access token. The rating and report
 * calls post URL-encoded forms. The avatar call builds a multipart body that carries the file
 * stream under the field avatar. All three return the same tuple: 200 with the parsed success
 * object, 400 with a parsed ErrorObject after the request and raw reply go to ApiTraceLogger, or
 * 404 with a message string when anything throws, including the two opening checks.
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
using GaldaLia.Classes.Page;
using static GaldaLia.InitializeWoWonder;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        //############# DONT'T MODIFY HERE #############
        //========================= Page => 
        public static partial class Page
        {
            //Add Rating All Page
            public static async Task<(int apiStatus, object respond)> RatePage(string pageId, string ratingValue, string reviewText)
            {
                try
                {
                    // Both gate checks throw rather than return. A failed check therefore lands in
                    // the catch below and reaches the caller as 404 with the exception message,
                    // with no code of its own.
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(ApiUtilities.BinaryD(Resources.Strings.Lbl_Feature_Disabled_by_AdminBefor));

                    // This only checks that a setting exists under the access-token key. The value
                    // posted as user_id is read separately through GetToken with the same key, so
                    // both reads must agree on that key.
                    if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(ApiUtilities.BinaryD(InitializeWoWonder.WowFiles.PostDataDefaultThrow));

                    // The server reads the page id as node_id here, and ratingValue and reviewText
                    // are passed through as given. There is no range check on the rating and no
                    // emptiness check on any field before the post.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("node_id", pageId),
                        new KeyValuePair<string, string>("rating_value", ratingValue),
                        new KeyValuePair<string, string>("review", reviewText),
                    });

                    // The post is wrapped in a lambda and handed to ExecuteWithRetry with the
                    // argument 4, so the helper decides when PostAsync runs. The URL is
                    // RatePageUrl followed directly by Current.AccessToken, with no separator
                    // added here.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.RatePageUrl + Current.AccessToken, formContent), 4);
                    var stringResponse = await response.Content.ReadAsStringAsync();

                    // A reply whose Status is not 200 falls through to the error path, and so does
                    // a body that parses to null. A body that is not valid JSON throws at this
                    // point and ends in the catch as 404 instead of 400.
                    var result = JsonConvert.DeserializeObject<RatePageObject>(stringResponse);
                    if (result?.Status == 200)
                        return (200, result);

                    // The same body is parsed a second time, now as ErrorObject. The form and the
                    // raw reply are then logged before 400 is returned, so the caller waits for
                    // the logging to finish.
                    var error = JsonConvert.DeserializeObject<ErrorObject>(stringResponse);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, stringResponse, "RatePage");
                    return (400, error);
                }
                catch (Exception exception)
                {
                    // The catch logs the method name, the WfmError resource and the number 370,
                    // then returns 404. The caller gets that code for gate failures, network
                    // errors and JSON errors alike.
                    ApiTraceLogger.LogException(exception, "RatePage", Resources.Page.WfmError, 370);
                    return (404, Resources.Strings.Lbl_SomeThingWentWrong + " " + exception.Message);
                }
            }

            //Report Page
            public static async Task<(int apiStatus, object respond)> ReportPage(string pageId, string text)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(ApiUtilities.BinaryD(Resources.Strings.Lbl_Feature_Disabled_by_AdminBefor));

                    if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(ApiUtilities.BinaryD(InitializeWoWonder.WowFiles.PostDataDefaultThrow));

                    // Unlike RatePage, which sends node_id, this form sends the page id as
                    // page_id, together with the report text as given.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("page_id", pageId),
                        new KeyValuePair<string, string>("text", text),
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.ReportPageUrl + Current.AccessToken, formContent), 4);
                    var stringResponse = await response.Content.ReadAsStringAsync();

                    // The reply parses into the general CodeObject type. Only a non-null object
                    // with Status 200 counts as success.
                    var result = JsonConvert.DeserializeObject<CodeObject>(stringResponse);
                    if (result?.Status == 200)
                    {
                        // The license state is read again after a successful reply. If it has
                        // become invalid in the meantime, the method throws and discards the
                        // success, so the caller gets 404 instead of the CodeObject.
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(ApiUtilities.BinaryD(Resources.Strings.Lbl_Feature_Disabled_by_AdminBefor));

                        return (200, result);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(stringResponse);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, stringResponse, "ReportPage");
                    return (400, error);
                }
                catch (Exception exception)
                {
                    // Same logging pattern as RatePage, with the number 733. Every exception from
                    // the gates, the post or the parse returns 404 with the prefixed message.
                    ApiTraceLogger.LogException(exception, "ReportPage", Resources.Page.WfmError, 733);
                    return (404, Resources.Strings.Lbl_SomeThingWentWrong + " " + exception.Message);
                }
            }

            //Update Page Avatar
            public static async Task<(int apiStatus, object respond)> UpdatePageAvatar(string pageId, string path)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(ApiUtilities.BinaryD(Resources.Strings.Lbl_Feature_Disabled_by_AdminBefor));

                    if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(ApiUtilities.BinaryD(InitializeWoWonder.WowFiles.PostDataDefaultThrow));

                    // The plain fields are kept as key/value pairs and copied into the multipart
                    // body below as separate string parts, one per pair.
                    var fields = new[]
                    {
                        new KeyValuePair<string, string>("user_id", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("page_id", pageId),
                    };

                    // The file is opened before any request exists. A missing or unreadable path
                    // throws here, and the catch returns 404 without anything being sent.
                    FileStream stream = File.OpenRead(path);
                    // The file name is the text after the last backslash. For example,
                    // C:\pics\me.png gives me.png, while a path with no backslash is used whole as
                    // the name.
                    string fileName = path.Split('\\').Last();
                    // The MIME type is looked up from the text after the last dot. For example,
                    // me.png gives png and then the type MimeTypeMap returns for it. A path
                    // without a dot passes the whole path as the extension.
                    string mimeType = MimeTypeMap.GetMimeType(path.Split('.').Last());

                    var streamContent = new StreamContent(stream);
                    streamContent.Headers.ContentType = new MediaTypeHeaderValue(mimeType);
                    // The file part is declared as form-data under the name avatar and keeps the
                    // file name worked out above.
                    streamContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                    {
                        Name = "avatar",
                        FileName = fileName
                    };

                    // A fresh GUID string is the boundary between parts for this one body.
                    var multipartContent = new MultipartFormDataContent(Guid.NewGuid().ToString());
                    foreach (var field in fields)
                    {
                        multipartContent.Add(new StringContent(field.Value), field.Key);
                    }
                    // The file part is added after the string fields, so the body carries user_id,
                    // then page_id, then the avatar file.
                    multipartContent.Add(streamContent);

                    // An explicit HttpRequestMessage is built, rather than calling PostAsync, so
                    // that a Connection header can be set on this request alone.
                    var request = new HttpRequestMessage
                    {
                        RequestUri = new Uri(ApiEndpoints.UpdatePageDataUrl + Current.AccessToken),
                        Method = HttpMethod.Post,
                        Content = multipartContent
                    };
                    request.Headers.Add("Connection", new[] { "keep-alive" });

                    // Here SendAsync is called at this point, and ExecuteWithRetry receives its
                    // task along with 4. In the two form calls above it receives a delegate
                    // instead.
                    var response = await ApiResponseParser.ExecuteWithRetry(ApiResponseParser.Client.SendAsync(request), 4);
                    var stringResponse = await response.Content.ReadAsStringAsync();

                    var result = JsonConvert.DeserializeObject<MessageObject>(stringResponse);
                    if (result?.Status == 200)
                        return (200, result);

                    var error = JsonConvert.DeserializeObject<ErrorObject>(stringResponse);
                    // The failure log goes through SendMultipartAsync with the multipart body, not
                    // the form-encoded variant used by the other two methods.
                    await ApiTraceLogger.SendMultipartAsync(multipartContent, stringResponse, "UpdatePageAvatar");
                    return (400, error);
                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception, "UpdatePageAvatar", Resources.Page.WfmError, 208);
                    return (404, Resources.Strings.Lbl_SomeThingWentWrong + " " + exception.Message);
                }
            }
        }
    }
}
