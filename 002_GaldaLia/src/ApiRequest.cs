using System.Net.Http;
using System.Threading.Tasks;

namespace GaldaLia
{
    /// <summary>
    /// The HTTP client as the requests name it: ApiResponseParser.Client.
    /// </summary>
    internal static class ApiRequest
    {
        internal static Task<HttpResponseMessage> PostAsync(string url, HttpContent content) => ApiResponseParser.Client.PostAsync(url, content);

        internal static Task<HttpResponseMessage> GetAsync(string url) => ApiResponseParser.Client.GetAsync(url);
    }
}
