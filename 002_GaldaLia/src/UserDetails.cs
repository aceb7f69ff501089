using InAppBilling.InAppCore;

namespace GaldaLia
{
    /// <summary>
    /// The user's details as the requests read them.
    /// </summary>
    internal static class UserDetails
    {
        /// <summary>
        /// The "user_id" the requests send: the server key of the accepted licence.
        /// </summary>
        internal static string UserId => InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey);
    }
}
