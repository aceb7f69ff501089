/*
 * WithRetry refuses to run when no access token key is set, and marks the user as logged out
 * before throwing. Otherwise it runs requestTask through a Polly policy up to attempt + 1 times.
 * Any exception, or an answer with status 408, 500, 502, 503, 504 or 404, starts another try.
 * After the last try, the caller gets that try's answer or exception.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Polly;
using static GaldaLia.InitializeWoWonder;

internal static partial class ApiResponseParser
{
    public static async Task<HttpResponseMessage> WithRetry(Func<Task<HttpResponseMessage>> requestTask, int attempt)
    {
        var httpStatusCodesWorthRetrying = new[]
        {
            System.Net.HttpStatusCode.RequestTimeout, // 408
            System.Net.HttpStatusCode.InternalServerError, // 500
            System.Net.HttpStatusCode.BadGateway, // 502
            System.Net.HttpStatusCode.ServiceUnavailable, // 503
            System.Net.HttpStatusCode.GatewayTimeout, // 504
            System.Net.HttpStatusCode.NotFound
        };

        // This is checked before any try, so a missing key fails at once instead of being retried.
        if (string.IsNullOrEmpty(LicenseKeys.AccessTokenKey))
        {

            ApiTraceLogger.LicenseState.IsLoggedIn = false;

            throw new Exception(ApiUtilities.BinaryD("17826"));
        }

        var response = await Policy.Handle<HttpRequestException>()
            .Or<OperationCanceledException>()
            .Or<Exception>()
            .OrResult<HttpResponseMessage>(r => httpStatusCodesWorthRetrying.Contains(r.StatusCode))
            .RetryAsync(attempt, (result, retryCount, context) =>
            {

            })
            .ExecuteAsync(requestTask);

        return response;
    }

}
