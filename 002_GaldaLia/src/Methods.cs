using System;
using System.Diagnostics;

namespace GaldaLia
{
    internal static class Methods
    {
        internal static bool CheckConnectivity() => ApiTraceLogger.LicenseState.IsValid;

        internal static void DisplayReportResultTrack(Exception exception) => ApiTraceLogger.LogException(exception);

        internal static void DisplayReportResult(string file, string json, string errorText, string label)
        {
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
    }
}
