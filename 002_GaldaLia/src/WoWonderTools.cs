using System.Net.Http;
using System.Threading.Tasks;

namespace GaldaLia
{
    internal static class WoWonderTools
    {
        public static string GetApiKey() => InitializeWoWonder.ServerKey;

        /// <summary>
        /// The signed-in account's stored data; the access token is the one the host app set.
        /// </summary>
        internal static string GetAccountDataByColumn(SqLiteDatabase.TableColumn column) => Current.AccessToken;

        internal static Task ResponseCodeAsync(FormUrlEncodedContent content, string respond, string label) => ApiTraceLogger.SendFormUrlEncodedAsync(content, respond, label);
    }
}
