/*
 * Gives the generic error text, read from resources on every access.
 */
using Android.App;

namespace GaldaLia
{
    internal static class Base
    {
        internal static string ApiConnectionError => Application.Context.GetText(Resource.String.Lbl_Error);
    }
}
