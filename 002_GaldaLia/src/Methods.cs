using System;

namespace GaldaLia
{
    internal static class Methods
    {
        internal static void DisplayReportResultTrack(Exception exception)
        {
            ApiTraceLogger.LogException(exception);
        }
    }
}
