using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GaldaLia
{
    internal static class PollyClient
    {
        internal static Task<(int, object)> Execute(HttpResponseMessage response) => Execute<object>(response);

        /// <summary>
        /// The api_status of the answer, and the answer as T when it is 200, else the answer's text.
        /// </summary>
        internal static async Task<(int, object)> Execute<T>(HttpResponseMessage response)
        {
            var json = await response.Content.ReadAsStringAsync();
            var status = JObject.Parse(json).Value<int?>("api_status") ?? 0;
            return status == 200 ? (status, JsonConvert.DeserializeObject<T>(json)) : (status, json);
        }
    }
}
