using System;
using System.Net;
using System.Runtime.CompilerServices;

namespace GaldaLia
{
    internal static class WoWonderTools
    {
        internal static string UrlDecode(string text) => WebUtility.UrlDecode(text);

        internal static string GetNameFinal(string name) => name;

        internal static void LogException(this Exception exception, [CallerMemberName] string callerName = "") => ApiTraceLogger.LogException(exception, callerName);
    }
}
