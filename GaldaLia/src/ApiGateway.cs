using System.Net.Http;
using System.Threading.Tasks;

namespace GaldaLia
{
    /// <summary>
    /// Holds the answer of the friends request and reads it: ApiResponseParser.GetFriends.
    /// </summary>
    internal class ApiGateway
    {
        internal HttpResponseMessage Response { get; set; }

        internal Task<(int, object)> Continue() => ApiResponseParser.GetFriends(Response);
    }
}
