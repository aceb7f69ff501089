namespace GaldaLia
{
    internal static class AppTools
    {
        internal static bool CheckInternetConnection() => ApiTraceLogger.LicenseState.IsValid;
    }
}
