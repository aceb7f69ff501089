using InAppBilling.InAppCore;

namespace GaldaLia
{
    /// <summary>
    /// The logged-in user's details as the requests name them.
    /// </summary>
    public static class UserDetails
    {
        /// <summary>
        /// The stored access token: Current.AccessToken.
        /// </summary>
        public static string AccessToken => Current.AccessToken;

        /// <summary>
        /// The login of the accepted licence (its site setting), null when there is none.
        /// </summary>
        public static string Cookie => InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey);

        public static string TwoFactorVerificationType { get; set; }
    }
}
