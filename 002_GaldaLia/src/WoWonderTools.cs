namespace GaldaLia
{
    internal static class WoWonderTools
    {
        public static string GetApiKey() => InitializeWoWonder.ServerKey;
    }
}
