using System.Net.Http;
using System.Threading.Tasks;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Global
        {
            /// <summary>
            /// The request's trace as the Page requests name it: ApiTraceLogger.SendFormUrlEncodedAsync.
            /// </summary>
            internal static Task RequestErrorInfo(FormUrlEncodedContent content, string json, string name, int line = 0) => ApiTraceLogger.SendFormUrlEncodedAsync(content, json, name);
        }
    }
}
