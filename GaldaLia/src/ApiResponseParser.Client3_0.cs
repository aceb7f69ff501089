/*
 * Returns whatever Client gives, under a second name.
 */
using System.Net.Http;

internal static partial class ApiResponseParser
{
    internal static HttpClient Client3_0 => Client;
}
