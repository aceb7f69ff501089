using System.Net.Http;
using System.Threading.Tasks;

namespace GaldaLia
{
    /// <summary>
    /// Holds the answer of a request and reads it with the status parser.
    /// </summary>
    internal class StatusResponseHolder
    {
        internal HttpResponseMessage Response;

        internal Task<(int, object)> ReadStatus() => ApiResponseParser.ParseStatusResponse(Response);
    }
}
