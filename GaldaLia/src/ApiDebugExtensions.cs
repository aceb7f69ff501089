using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace GaldaLia
{
    /// <summary>
    /// The requests' reports of an answer that is not theirs, named by the request.
    /// </summary>
    internal static class ApiDebugExtensions
    {
        /// <summary>
        /// Traces the form and the answer: ApiTraceLogger.SendMultipartAsync or SendFormUrlEncodedAsync.
        /// </summary>
        internal static Task API_DebugPost(this string name, string code, HttpContent content, string respond, DateTime time)
        {
            return content is MultipartFormDataContent multipart ? ApiTraceLogger.SendMultipartAsync(multipart, respond, name) : ApiTraceLogger.SendFormUrlEncodedAsync((FormUrlEncodedContent)content, respond, name);
        }

        /// <summary>
        /// The result of an HTTP status that is not 200: the error code and the request's name with that status.
        /// </summary>
        internal static Task<(int, object)> RecallApiAsync(this string name, int statusCode, int errorCode)
        {
            return Task.FromResult<(int, object)>((errorCode, name + " " + statusCode));
        }
    }
}
