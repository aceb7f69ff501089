/*
 * Wraps HTTP calls made through the shared client from ApiResponseParser: a synchronous multipart
 * file upload, a GET that carries a body, thin POST and GET pass-throughs, and JSON
 * deserialization helpers. RequestFunction first checks the license state and a stored access
 * token, then posts a form with the server key and request type added. The body's api_status
 * decides whether the answer is read as T or as ErrorObject. Failed answers are handed to
 * ApiTraceLogger along with the form that was sent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using MimeTypes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GaldaLia.Classes.Global;

namespace GaldaLia
{
    internal static class ApiRequest
    {
        /// <summary>
        /// Expression-bodied, so the localized text is fetched from the application context on
        /// every read.
        /// </summary>
        internal static string ErrorMessage => Android.App.Application.Context.GetText(Resource.String.Lbl_Error);

        /// <summary>
        /// Posts the fields and the file as multipart form data; gives back the answer's text, the HTTP status code of an unsuccessful answer, or "Exception Error".
        /// </summary>
        internal static string Run_MultipartFormDataRequest(string url, Dictionary<string, string> fields, string filePath)
        {
            try
            {
                using var content = new MultipartFormDataContent();
                foreach (var field in fields)
                    content.Add(new StringContent(field.Value), field.Key);

                var file = new StreamContent(File.OpenRead(filePath));
                // Path.GetExtension keeps the leading dot, so "photo.jpg" gives ".jpg", which
                // becomes "jpg" before the MIME lookup.
                file.Headers.ContentType = new MediaTypeHeaderValue(MimeTypeMap.GetMimeType(Path.GetExtension(filePath).TrimStart('.')));
                content.Add(file, "file", Path.GetFileName(filePath));

                using var response = ApiResponseParser.Client.PostAsync(url, content).GetAwaiter().GetResult();
                // An unsuccessful answer gives only its code as text, e.g. a 404 returns "404",
                // and its body is not read.
                return response.IsSuccessStatusCode ? response.Content.ReadAsStringAsync().GetAwaiter().GetResult() : ((int)response.StatusCode).ToString();
            }
            catch (Exception)
            {
                // Any failure, such as a missing file or a network error, collapses to this same
                // string.
                return "Exception Error";
            }
        }

        /// <summary>
        /// Sends a GET with the form as its body; gives back the HTTP status code and the answer's JSON.
        /// </summary>
        internal static async Task<(int respond, string respondObject)> Get(string url, HttpContent content)
        {
            // The status code is returned whatever it is; callers must check it themselves.
            var response = await ApiResponseParser.Client.SendAsync(new HttpRequestMessage(HttpMethod.Get, url) { Content = content }).ConfigureAwait(false);
            return ((int)response.StatusCode, await response.Content.ReadAsStringAsync().ConfigureAwait(false));
        }

        internal static Task<HttpResponseMessage> PostAsync(string url, HttpContent content) => ApiResponseParser.Client.PostAsync(url, content);

        internal static Task<HttpResponseMessage> GetAsync(string url) => ApiResponseParser.Client.GetAsync(url);

        internal static T GetResponseData<T>(string json) => JsonConvert.DeserializeObject<T>(json);

        internal static T GetErrorResponseData<T>(string json) => JsonConvert.DeserializeObject<T>(json);

        /// <summary>
        /// Posts the server key, the request type and its fields, and reads the answer as T when its api_status is 200.
        /// </summary>
        internal static async Task<(int, object)> RequestFunction<T>(object list, string type, Dictionary<string, string> fields, string label)
        {
            // Both checks throw instead of returning a tuple, and they run before any request is
            // sent.
            if (!ApiTraceLogger.LicenseState.IsValid)
                throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(Resource.String.Lbl_No_Internet_Connection));
            if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(Resource.String.Lbl_Error_AccessToken));

            // Copying the fields leaves the caller's dictionary unchanged; the indexer assignments
            // overwrite any "server_key" or "type" already in the fields.
            var form = new Dictionary<string, string>(fields)
            {
                ["server_key"] = InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey),
                ["type"] = type,
            };
            var formContent = new FormUrlEncodedContent(form);
            // The single form content is shared by every attempt the lambda makes and is later
            // passed to the logger.
            var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.WRequest + Current.AccessToken, formContent), 4);
            var json = await response.Content.ReadAsStringAsync();
            // Success is judged by the body's api_status, not by the HTTP status, and a numeric
            // 200 also prints as "200".
            if (JsonConvert.DeserializeObject<JObject>(json)?["api_status"]?.ToString() == "200")
                return (200, JsonConvert.DeserializeObject<T>(json));

            await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, json, label);
            // Any other api_status, including a missing one, yields 400 with the body read as
            // ErrorObject.
            return (400, JsonConvert.DeserializeObject<ErrorObject>(json));
        }
    }
}
