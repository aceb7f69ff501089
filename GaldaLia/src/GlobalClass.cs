/*
 * Returns InitializeWoWonder.ServerKey, read again on every call.
 */
namespace GaldaLia
{
    internal static class GlobalClass
    {
        public static string GetCode() => InitializeWoWonder.ServerKey;
    }
}
