/*
 * Maps the helper names the request code calls onto the licence gate, ApiTraceLogger reporting,
 * Trace output, the app language setting and the API URL builder, each as a one-line forward.
 * Nothing is stored here. Every member reads the current value of the state it forwards to at the
 * moment it is called, so changes to the licence state, report mode, language or access token take
 * effect on the next call.
 */
using System;
using System.Diagnostics;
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

        /// <summary>
        /// The returned task is discarded, so the caller carries on at once and any failure of the
        /// send is not observed here.
        /// </summary>
        internal static void DisplayReportResultTrack(FormUrlEncodedContent content, string result) => _ = ApiTraceLogger.SendFormUrlEncodedAsync(content, result);

        internal static void DisplayReportResult(string file, string json, string errorText, string label)
        {
            // Output is written only while SetApisReportMode is on; otherwise the call does
            // nothing.
            if (InitializeWoWonder.SetApisReportMode)
                Trace.WriteLine(file + " " + label + ": " + errorText + " " + json);
        }

        internal static class DisplayReport
        {
            internal static void Results(string message) => Trace.WriteLine(message);
        }

        internal static class AppData
        {
            internal static string ApiLangKey => AppSettings.Lang;
        }

        public static class GetApiUrl
        {
            /// <summary>
            /// The type and the current access token are concatenated as they are, for example
            /// WebsiteUrl + "/app_api.php?application=phone&amp;type=posts&amp;access_token=" +
            /// token.
            /// </summary>
            public static string GetUrlType(string type) => InitializeWoWonder.WebsiteUrl + "/app_api.php?application=phone&type=" + type + "&access_token=" + Current.AccessToken;
        }

        public static class Phone
        {
            public const string PhoneCheck = nameof(PhoneCheck);
        }
    }
}
