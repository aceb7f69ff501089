using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace GaldaLia
{
    internal static class ApiRequest
    {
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
