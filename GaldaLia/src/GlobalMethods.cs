/*
 * Holds the message prefix for a value that fails type conversion.
 */
namespace GaldaLia
{
    internal static class GlobalMethods
    {
        internal const string ErrorText = "Cannot unmarshal type, code ";
    }
}
