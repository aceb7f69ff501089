using System;
using System.Net.Http;

namespace GaldaLia
{
    /// <summary>
    /// The requests' checks and reports under the names they use.
    /// </summary>
    internal static class Methods
    {
        /// <summary>
        /// Whether requests may go out: the licence gate.
        /// </summary>
        internal static bool CheckConnectivity() => ApiTraceLogger.LicenseState.IsValid;

        internal static void DisplayReportResultTrack(Exception exception) => ApiTraceLogger.LogException(exception);

        internal static void DisplayReportResultTrack(FormUrlEncodedContent content, string result) => _ = ApiTraceLogger.SendFormUrlEncodedAsync(content, result);
    }
}
