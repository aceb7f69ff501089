namespace GaldaLia
{
    internal static class Methods
    {
        public static class DisplayReportResult
        {
            public static void SaveException(string name, string message) => ApiTraceLogger.LogException(new System.Exception(message), name);
        }
    }
}
