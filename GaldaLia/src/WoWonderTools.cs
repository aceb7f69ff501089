using System;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace GaldaLia
{
    /// <summary>
    /// Helpers of the requests.
    /// </summary>
    internal static class WoWonderTools
    {
        public static string GetApiKey() => InitializeWoWonder.ServerKey;

        /// <summary>
        /// The signed-in account's stored data; the access token is the one the host app set.
        /// </summary>
        internal static string GetAccountDataByColumn(SqLiteDatabase.TableColumn column) => Current.AccessToken;

        internal static Task ResponseCodeAsync(FormUrlEncodedContent content, string respond, string label) => ApiTraceLogger.SendFormUrlEncodedAsync(content, respond, label);

        /// <summary>
        /// The address of a messages endpoint of the accepted licence's site.
        /// </summary>
        internal static string GetEndPointMessages(string endpoint) => InitializeWoWonder.WebsiteUrl + "/api/messages/" + endpoint;

        internal static string UrlDecode(string text) => WebUtility.UrlDecode(text);

        internal static string GetNameFinal(string name) => name;

        internal static void LogException(this Exception exception, [CallerMemberName] string callerName = "") => ApiTraceLogger.LogException(exception, callerName);
    }
}
