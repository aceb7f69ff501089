namespace GaldaLia
{
    public static class UserDetails
    {
        public static bool IsLogin => ApiTraceLogger.LicenseState.IsLoggedIn;

        public static string AccessToken => Current.AccessToken;

        public static string UserId { get; set; }
    }
}
