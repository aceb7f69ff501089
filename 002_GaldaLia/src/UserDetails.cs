using Android.App;

namespace GaldaLia
{
    public static class UserDetails
    {
        public static bool IsLogin => ApiTraceLogger.LicenseState.IsLoggedIn;

        public static string AccessToken => Current.AccessToken;

        public static string UserId { get; set; }

        internal static string AccessToken_Error => Application.Context.GetText(Resource.String.Lbl_Error_AccessToken);
    }
}
