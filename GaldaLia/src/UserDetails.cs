using Android.App;
using InAppBilling.InAppCore;

namespace GaldaLia
{
    /// <summary>
    /// The user's details as the requests read them.
    /// </summary>
    public static class UserDetails
    {
        public static bool IsLogin => ApiTraceLogger.LicenseState.IsLoggedIn;

        public static string AccessToken => Current.AccessToken;

        /// <summary>
        /// The login of the accepted licence (its site setting), null when there is none.
        /// </summary>
        public static string Cookie => InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey);

        public static string TwoFactorVerificationType { get; set; }

        /// <summary>
        /// The "user_id" the requests send: the server key of the accepted licence, as the requests beside them send it.
        /// </summary>
        internal static string UserId => InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey);

        internal static string AccessToken_Error => Application.Context.GetText(Resource.String.Lbl_Error_AccessToken);
    }
}
