/*
 * Turns the body of an events response into a status-and-object pair by reading it as text and
 * deserializing it as JSON.
 */
using System.Net.Http;
using System.Threading.Tasks;
using GaldaLia.Classes.Event;
using GaldaLia.Classes.Global;
using Newtonsoft.Json;

namespace GaldaLia.Requests
{
    /// <summary>
    /// Reads the answer of an events request: (200, GetEventsObject) or (400, ErrorObject).
    /// </summary>
    internal class EventRequestHandler
    {
        /// <summary>
        /// Must be set before ParseAsync runs, because the body is read from it there.
        /// </summary>
        internal HttpResponseMessage Response { get; set; }

        internal async Task<(int, object)> ParseAsync()
        {
            var json = await Response.Content.ReadAsStringAsync();
            var data = JsonConvert.DeserializeObject<GetEventsObject>(json);
            // A null parse result, as Json.NET gives for an empty body, fails this test and falls
            // through to the error branch, whatever the HTTP status was.
            if (data?.Status == 200)
                return (200, data);

            return (400, JsonConvert.DeserializeObject<ErrorObject>(json));
        }
    }
}
