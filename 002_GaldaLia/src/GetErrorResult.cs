namespace GaldaLia
{
    internal static class GetErrorResult
    {
        internal static string GetErrorMessage(int code) => InitializeWoWonder.ApiUtilities.BinaryD(code);
    }
}
