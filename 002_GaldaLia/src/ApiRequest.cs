using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using MimeTypes;
using Newtonsoft.Json;

namespace GaldaLia
{
    internal static class ApiRequest
    {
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
                file.Headers.ContentType = new MediaTypeHeaderValue(MimeTypeMap.GetMimeType(Path.GetExtension(filePath).TrimStart('.')));
                content.Add(file, "file", Path.GetFileName(filePath));

                using var response = ApiResponseParser.Client.PostAsync(url, content).GetAwaiter().GetResult();
                return response.IsSuccessStatusCode ? response.Content.ReadAsStringAsync().GetAwaiter().GetResult() : ((int)response.StatusCode).ToString();
            }
            catch (Exception)
            {
                return "Exception Error";
            }
        }

        /// <summary>
        /// Sends a GET with the form as its body; gives back the HTTP status code and the answer's JSON.
        /// </summary>
        internal static async Task<(int respond, string respondObject)> Get(string url, HttpContent content)
        {
            var response = await ApiResponseParser.Client.SendAsync(new HttpRequestMessage(HttpMethod.Get, url) { Content = content }).ConfigureAwait(false);
            return ((int)response.StatusCode, await response.Content.ReadAsStringAsync().ConfigureAwait(false));
        }

        internal static T GetResponseData<T>(string json) => JsonConvert.DeserializeObject<T>(json);

        internal static T GetErrorResponseData<T>(string json) => JsonConvert.DeserializeObject<T>(json);
    }
}
