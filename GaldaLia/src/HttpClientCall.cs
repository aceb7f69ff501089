/*
 * Exposes ApiResponseParser's shared HttpClient as Session, holding no client of its own.
 */
using System.Net.Http;

namespace GaldaLia
{
    internal static class HttpClientCall
    {
        internal static HttpClient Session => ApiResponseParser.Client;
    }
}
