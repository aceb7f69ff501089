/*
 * Declares a TableColumn enum whose only member is AccessToken.
 */
namespace GaldaLia
{
    internal static class SqLiteDatabase
    {
        internal enum TableColumn
        {
            AccessToken
        }
    }
}
