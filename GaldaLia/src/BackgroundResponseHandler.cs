using System.Net.Http;
using System.Threading.Tasks;

namespace GaldaLia
{
    /// <summary>
    /// Reads the answer of a request for a list of groups.
    /// </summary>
    internal class BackgroundResponseHandler
    {
        internal HttpResponseMessage Response { get; set; }

        internal Task<(int, object)> GetResponseTask() => ApiResponseParser.LoadGroupsAsync(Response);
    }
}
