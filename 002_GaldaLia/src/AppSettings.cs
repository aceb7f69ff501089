namespace GaldaLia
{
    internal static class AppSettings
    {
        internal static bool ShowOfferPostTab = true;
    }
}
