using System.Net.Http;
using System.Threading.Tasks;

namespace GaldaLia.Requests
{
    /// <summary>
    /// A funding request's answer, read by the funding parser.
    /// </summary>
    internal class FundingContext
    {
        internal HttpResponseMessage Response { get; set; }

        internal Task<(int, object)> HandleResponseAsync() => ApiResponseParser.LoadFundingAsync(Response);
    }
}
