/*
 * Fetches the empty-token and empty-secret messages from Android string resources each time they
 * are read.
 */
using Android.App;

namespace GaldaLia
{
    internal static class ErrorHandlers
    {
        public static string Accesstoken_is_empty => Application.Context.GetText(Resource.String.Lbl_Error_AccessToken);

        public static string Secret_is_empty => Application.Context.GetText(Resource.String.Lbl_SecretEmpty);
    }
}
