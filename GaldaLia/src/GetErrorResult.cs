/*
 * Passes a code's decimal text to ApiUtilities.BinaryD for its message.
 */
namespace GaldaLia
{
    internal static class GetErrorResult
    {
        public static string GetErrorMessage(int code) => InitializeWoWonder.ApiUtilities.BinaryD(code);
    }
}
