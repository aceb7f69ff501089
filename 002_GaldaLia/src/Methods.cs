using System;

namespace GaldaLia
{
    public static class Methods
    {
        /// <summary>
        /// Reports an exception: ApiTraceLogger.LogException.
        /// </summary>
        public static void DisplayReportResultTrack(Exception exception) => ApiTraceLogger.LogException(exception);
    }
}
