/*
 * Response must be set before GetResponseTask runs; it reads the body once as text and returns
 * (200, members) when api_status is 200, otherwise (400, the same text parsed as ErrorObject),
 * whatever status the server actually sent.
 */
using System.Net.Http;
using System.Threading.Tasks;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Group;
using Newtonsoft.Json;

namespace GaldaLia
{
    /// <summary>
    /// Reads the answer of a request for a group's members.
    /// </summary>
    internal class GroupCreateWorker
    {
        internal HttpResponseMessage Response { get; set; }

        internal async Task<(int, object)> GetResponseTask()
        {
            var json = await Response.Content.ReadAsStringAsync();
            var data = JsonConvert.DeserializeObject<GetGroupMembersObject>(json);
            if (data?.Status == 200)
                return (200, data);

            return (400, JsonConvert.DeserializeObject<ErrorObject>(json));
        }
    }
}
