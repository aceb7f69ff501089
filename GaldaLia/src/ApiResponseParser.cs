/*
 * Sets up the shared HttpClient that the requests use, wraps sends in a retry policy and parses
 * the message details answer. ConfigureClient must run before any request. It builds Client, sets
 * its timeout and its base address from the access token key, marks the licence state valid and
 * stores the server key. ParseMessageDetailsResponse scans the stream like the other parsers of
 * this class and returns 200, 400 or 404.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Authentication;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using Polly;
using GaldaLia;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Message;

internal static partial class ApiResponseParser
{
    /// <summary>
    /// A new client replaces the old one each time ConfigureClient runs; code that reads Client
    /// before the first run sees null.
    /// </summary>
    internal static HttpClient Client { get; private set; }

    internal static string ConfigureClient(string url, bool useSsl)
    {
        try
        {
            // A null or empty url gives null and sets nothing up; InitializeWoWonder stores that
            // null as WebsiteUrl.
            if (string.IsNullOrEmpty(url))
                return null;

            ApiTraceLogger.ValidateLicense();

            // With SSL, the handler accepts a server certificate only when no policy error is
            // reported, and it allows only TLS 1.2 and 1.3.
            if (useSsl)
            {
                Client = new HttpClient(new HttpClientHandler
                {
                    ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) => errors == SslPolicyErrors.None,

                    SslProtocols = SslProtocols.Tls12 | SslProtocols.Tls13
                });
            }
            else
            {
                Client = new HttpClient();
            }

            // Get HttpClient connection time out
            Client.Timeout = TimeSpan.FromMinutes(TimeoutMinutes);
            Client.BaseAddress = new Uri(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey));

            ApiTraceLogger.LicenseState.IsValid = true;

            // Drops one trailing slash, so "api/" becomes "api" and endpoints appended later don't
            // double it; the empty case never gets here because of the check above.
            if (url.Last().Equals('/'))
            {
                url = url.Remove(url.Length - 1, 1);
            }

            InitializeWoWonder.ServerKey = InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey);

            return url;
        }
        catch (Exception exception)
        {
            // Returns null instead of throwing; fields that were set before the failure keep their
            // new values.
            ApiTraceLogger.LogException(exception);
            return null;
        }
    }

    internal static int TimeoutMinutes = 5; // 5 Minutes default

    // A request message that is already sent can't be sent again: retries await its one answer.
    internal static Task<HttpResponseMessage> ExecuteWithRetry(Task<HttpResponseMessage> sent, int retryCount = 4) => ExecuteWithRetry(() => sent, retryCount);

    internal static async Task<HttpResponseMessage> ExecuteWithRetry(Func<Task<HttpResponseMessage>> func, int retryCount = 4)
    {
        HttpStatusCode[] statusCodes =
        {
            HttpStatusCode.InternalServerError,
            HttpStatusCode.BadGateway,
            HttpStatusCode.ServiceUnavailable,
            HttpStatusCode.NotFound
        };

        // Exceptions of any type, and answers with status 500, 502, 503 or 404, are retried up to
        // retryCount times, so the default 4 means at most 5 calls of func. Each retry writes a
        // console line and logs outcome.Exception, which is null when a status code caused the
        // retry.
        IAsyncPolicy<HttpResponseMessage> policy = Policy
            .Handle<Exception>()
            .OrResult<HttpResponseMessage>(r => statusCodes.Contains(r.StatusCode))
            .RetryAsync(retryCount, (outcome, attempt, context) =>
            {
                Console.WriteLine(@"The response failed and will be retried.");
                ApiTraceLogger.LogException(outcome.Exception);
            });

        return await policy.ExecuteAsync(func);
    }

    internal static async Task<(int Code, object Results)> ParseMessageDetailsResponse(HttpResponseMessage request)
    {
        try
        {
            // Checks IsValid, which ConfigureClient sets, rather than the login flag; a throw here
            // becomes a 404 result.
            if (!ApiTraceLogger.LicenseState.IsValid)
                throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 58619)));

            // Get the response.
            await using var stream = await request.Content.ReadAsStreamAsync();

            using var streamReader = new StreamReader(stream);

            await using var json = new JsonTextReader(streamReader);

            while (await json.ReadAsync())
            {
                if (json.TokenType == JsonToken.StartObject)
                {
                    var res = JsonSerializer.CreateDefault().Deserialize<DetailsMessagesObject>(json);
                    if (res?.Status == 200)
                    {
                        ApiTraceLogger.ValidateLicense();
                        stream.Close();
                        streamReader.Close();
                        json.Close();
                        return (Code: 200, Results: res);
                    }
                }
            }

            // The stream was read to its end above, so the error body is read again from the
            // buffered content.
            var errorObject = await request.Content.ReadAsStringAsync();
            var errorMessageObject = JsonConvert.DeserializeObject<ErrorObject>(errorObject);
            return (Code: 400, Results: errorMessageObject);
        }
        catch (Exception e)
        {
            ApiTraceLogger.LogException(e);
            return (Code: 404, Results: "Error - " + e.Message);
        }
    }
}
