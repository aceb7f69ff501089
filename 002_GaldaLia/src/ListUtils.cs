using System;
using System.Net.Http;

namespace GaldaLia
{
    internal static class ListUtils
    {
        internal static Lazy<HttpClient> HttpClient => new Lazy<HttpClient>(() => ApiResponseParser.Client);
    }
}
