/*
 * Keeps a response and hands it to ApiResponseParser.GetPagesAsync; Response must be set before
 * ParseResponse is called.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace GaldaLia
{
    internal class PageContext
    {
        internal HttpResponseMessage Response;

        internal Task<(int, object)> ParseResponse() => ApiResponseParser.GetPagesAsync(Response);
    }
}
