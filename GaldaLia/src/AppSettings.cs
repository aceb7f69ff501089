namespace GaldaLia
{
    /// <summary>
    /// The host app's settings as the requests name them.
    /// </summary>
    public static class AppSettings
    {
        public static string ServerKey => InitializeWoWonder.ServerKey;

        /// <summary>
        /// The language the API answers in.
        /// </summary>
        public static string Lang { get; set; } = "en";

        internal static bool ShowOfferPostTab = true;

        public static string LastCommonKey { get; set; }
    }
}
