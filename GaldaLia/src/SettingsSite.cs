/*
 * ErrorNotIsString returns the localized Lbl_Please_Login text on every read.
 */
using Android.App;

namespace GaldaLia
{
    internal static class SettingsSite
    {
        public static string ErrorNotIsString => Application.Context.GetText(Resource.String.Lbl_Please_Login);
    }
}
