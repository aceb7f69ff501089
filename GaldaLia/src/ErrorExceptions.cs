/*
 * Looks up localized error texts from Android resources anew on each read, so they follow the
 * current locale.
 */
using Android.App;

namespace GaldaLia
{
    internal static class ErrorExceptions
    {
        internal static string ErrorException => Application.Context.GetText(Resource.String.Lbl_Error_Exception);

        internal static string AccessTokenEmptyException => Application.Context.GetText(Resource.String.Lbl_No_Data_acess_token);
    }
}
