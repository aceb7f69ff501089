/*
 * Reads three localized strings from the Android application context each time they are accessed,
 * so each read uses the resources current at that moment.
 */
using Android.App;

namespace GaldaLia
{
    internal static class R
    {
        internal static string String_NoConnection => Application.Context.GetText(Resource.String.Lbl_No_Internet_Connection);

        internal static string String_Message_Empty_AccessToken => Application.Context.GetText(Resource.String.Lbl_Error_AccessToken);

        internal static string String_Message_Spam => Application.Context.GetText(Resource.String.Lbl_Error);
    }
}
