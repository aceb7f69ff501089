using System.Net.Http;
using System.Threading.Tasks;

namespace GaldaLia
{
    /// <summary>
    /// Holds the answer of a checkout and reads it with the market's parser.
    /// </summary>
    internal class CheckoutHandler
    {
        internal HttpResponseMessage Response;

        internal Task<(int, object)> ConvertResponseAsync() => ApiResponseParser.GetProductsAsync(Response);
    }
}
