using System;

namespace GaldaLia
{
    internal static class Methods
    {
        internal static void DisplayReportResultTrack(Exception exception)
        {
            ApiTraceLogger.LogException(exception);
        }

        public static class DisplayReportResult
        {
            public static void SaveException(string name, string message) => ApiTraceLogger.LogException(new System.Exception(message), name);
        }
    }
}
