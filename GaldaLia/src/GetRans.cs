namespace GaldaLia
{
    internal static class GetRans
    {
        /// <summary>
        /// The cookie of a request: UserDetails.Cookie.
        /// </summary>
        internal static string SetCookie() => UserDetails.Cookie;
    }
}
