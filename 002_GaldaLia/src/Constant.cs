namespace GaldaLia
{
    internal static class Constant
    {
        internal const string AccessToken = "access_token";
        internal const string OffSet = "offset";
    }
}
