using System.Net.Http;
using System.Threading.Tasks;

namespace GaldaLia
{
    /// <summary>
    /// Holds the answer of a chat list request and reads it with the message list parser.
    /// </summary>
    internal class ListResponseHolder
    {
        internal HttpResponseMessage Response;

        internal Task<(int, object)> ReadList() => ApiResponseParser.ParseMessageListResponse(Response);
    }
}
