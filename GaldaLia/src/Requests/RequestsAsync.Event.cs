/*
 * Reads, creates and edits events. GetEventById posts form-encoded fields. CreateEvent and
 * EditEvent build multipart bodies with a Guid boundary, add each text field as a named
 * StringContent part, attach an image file when one applies, and send an HttpRequestMessage that
 * asks for JSON. Every method guards on ApiTraceLogger.LicenseState and the stored token, and
 * sends through ApiResponseParser.ExecuteWithRetry with a count of 4. Results map the same way in
 * all three: 200 with the typed object, 400 with ErrorObject after tracing, or 404 with "Oh no
 * something went wrong. " plus the exception message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Event;
using GaldaLia.Classes.Global;
using MimeTypes;
using Exception = System.Exception;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Event
        {
            /// <summary>
            /// Posts the token as "access_token" together with "event_id" to the GetEventById
            /// endpoint. On the error path, the request and reply are traced under the
            /// "GetEventById" tag.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> GetEventById(string eventId)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("This option is not available right now!"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Can't access to your account!, please Login first"));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("event_id", eventId),
                    });

                    var handler = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GetEventById + Current.AccessToken, formContent), 4);

                    var response = await handler.Content.ReadAsStringAsync();

                    var data = JsonConvert.DeserializeObject<GetEventByIdObject>(response);
                    // A null deserialization result, such as from an empty body, is treated as an
                    // error rather than success. Malformed JSON throws and becomes a 404.
                    if (data?.Status == 200)
                    {
                        return (200, data);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(response);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, response, "GetEventById");
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "GetEventById", "GetEventById", 0);
                    return (404, "Oh no something went wrong. " + e.Message);
                }
            }

            /// <summary>
            /// The date and time strings are passed through unchanged; this method does no parsing
            /// or validation of them before they become multipart fields.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> CreateEvent(string eventName,
                string eventDescription, string eventLocation, string eventStartDate,
                string eventEndDate, string eventStartTime, string eventEndTime, string filePath)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("This option is not available right now!"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Can't access to your account!, please Login first"));

                    var keyValues = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("name", eventName),
                        new KeyValuePair<string, string>("description", eventDescription),
                        new KeyValuePair<string, string>("location", eventLocation),
                        new KeyValuePair<string, string>("start_date", eventStartDate),
                        new KeyValuePair<string, string>("end_date", eventEndDate),
                        new KeyValuePair<string, string>("start_time", eventStartTime),
                        new KeyValuePair<string, string>("end_time", eventEndTime),
                    };

                    // A null or missing filePath makes File.OpenRead throw, which ends as a 404,
                    // so every create request that reaches the server carries a file part.
                    var fs = File.OpenRead(filePath);
                    // The name and extension come from splitting on backslashes, then on dots:
                    // "C:\pics\party.jpg" gives the file name "party.jpg" and the extension "jpg"
                    // for the MIME lookup. A path with no backslash is not split at all, so the
                    // whole string becomes the file name.
                    var mimeType = MimeTypeMap.GetMimeType(filePath.Split('\\').Last().Split('.').Last());
                    var fileName = filePath.Split('\\').Last();

                    var fileContent = new StreamContent(fs);

                    fileContent.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(mimeType);

                    // The image part is named "file" here, while EditEvent names its optional part
                    // "cover".
                    fileContent.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("form-data")
                    {
                        Name = "file",
                        FileName = fileName
                    };

                    // A fresh Guid string serves as the multipart boundary, which makes it
                    // unlikely to appear inside the field values or the file bytes.
                    var boundary = Guid.NewGuid();
                    var formData = new MultipartFormDataContent(boundary.ToString());

                    foreach (var item in keyValues)
                    {
                        formData.Add(new StringContent(item.Value), item.Key);
                    }

                    formData.Add(fileContent);

                    var request = new HttpRequestMessage
                    {
                        RequestUri = new Uri(InitializeWoWonder.ApiEndpoints.CreateEvent + Current.AccessToken),
                        Method = HttpMethod.Post,
                        Content = formData
                    };
                    // Asks the server for a JSON reply, which the deserialization into CreateEvent
                    // below relies on.
                    request.Headers.Add("Accept", "application/json");
                    var handler = await ApiResponseParser.ExecuteWithRetry(ApiResponseParser.Client.SendAsync(request), 4);

                    var response = await handler.Content.ReadAsStringAsync();

                    var data = JsonConvert.DeserializeObject<CreateEvent>(response);
                    if (data?.Status == 200)
                    {
                        return (200, data);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(response);
                    // Multipart bodies are traced with SendMultipartAsync, not the form-encoded
                    // logger that GetEventById uses.
                    await ApiTraceLogger.SendMultipartAsync(formData, response, "CreateEvent");
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "CreateEvent", "CreateEvent", 100);
                    return (404, "Oh no something went wrong. " + e.Message);
                }
            }

            /// <summary>
            /// Uses the same multipart shape as CreateEvent, plus "type"=edit and "event_id". Here
            /// the image is optional and goes in a part named "cover".
            /// </summary>
            public static async Task<(int apiStatus, object respond)> EditEvent(string eventId, string eventName,
                string eventDescription, string eventLocation, string eventStartDate,
                string eventEndDate, string eventStartTime, string eventEndTime, string filePath)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("This option is not available right now!"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Can't access to your account!, please Login first"));

                    var keyValues = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "edit"),
                        new KeyValuePair<string, string>("event_id", eventId),
                        new KeyValuePair<string, string>("name", eventName),
                        new KeyValuePair<string, string>("description", eventDescription),
                        new KeyValuePair<string, string>("location", eventLocation),
                        new KeyValuePair<string, string>("start_date", eventStartDate),
                        new KeyValuePair<string, string>("end_date", eventEndDate),
                        new KeyValuePair<string, string>("start_time", eventStartTime),
                        new KeyValuePair<string, string>("end_time", eventEndTime),
                    };

                    var boundary = Guid.NewGuid();
                    var formData = new MultipartFormDataContent(boundary.ToString());

                    foreach (var item in keyValues)
                    {
                        formData.Add(new StringContent(item.Value), item.Key);
                    }

                    if (!string.IsNullOrEmpty(filePath) && !filePath.Contains("http"))
                    {
                        var fs = File.OpenRead(filePath);
                        var mimeType = MimeTypeMap.GetMimeType(filePath.Split('\\').Last().Split('.').Last());
                        var fileName = filePath.Split('\\').Last();

                        var fileContent = new StreamContent(fs);

                        fileContent.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(mimeType);

                        fileContent.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("form-data")
                        {
                            Name = "cover",
                            FileName = fileName
                        };

                        formData.Add(fileContent);
                    }

                    var request = new HttpRequestMessage
                    {
                        RequestUri = new Uri(InitializeWoWonder.ApiEndpoints.EditEvent + Current.AccessToken),
                        Method = HttpMethod.Post,
                        Content = formData
                    };
                    request.Headers.Add("Accept", "application/json");
                    var handler = await ApiResponseParser.ExecuteWithRetry(ApiResponseParser.Client.SendAsync(request), 4);

                    var response = await handler.Content.ReadAsStringAsync();

                    var data = JsonConvert.DeserializeObject<EditEventObject>(response);
                    // Success requires Status 200 on EditEventObject. Anything else, including a
                    // null result, returns the ErrorObject and traces the multipart body under
                    // "EditEvent".
                    if (data?.Status == 200)
                    {
                        return (200, data);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(response);
                    await ApiTraceLogger.SendMultipartAsync(formData, response, "EditEvent");
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "EditEvent", "EditEvent", 316);
                    return (404, "Oh no something went wrong. " + e.Message);
                }
            }
        }
    }
}
