/*
 * Returns localized texts for a failed connection, a missing API key and a missing login, each
 * fetched from Android resources on every read.
 */
using Android.App;

namespace GaldaLia
{
    internal static class ErrorWoWonderText
    {
        internal static string GlobalException => Application.Context.GetText(Resource.String.Lbl_CheckYourInternetConnection);

        internal static string PageUrlNullException => Application.Context.GetText(Resource.String.Lbl_YouNeedAPIKey);

        internal static string UserDataNullException => Application.Context.GetText(Resource.String.Lbl_Please_Login);
    }
}
