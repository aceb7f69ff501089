namespace GaldaLia
{
    /// <summary>
    /// Settings of the host app that the requests send.
    /// </summary>
    public static class AppSettings
    {
        public static string Lang { get; set; }

        public static string LastCommonKey { get; set; }
    }
}
