using Android.App;

namespace GaldaLia
{
    internal static class AppTools
    {
        internal static string NoInternetConnection => Application.Context.GetText(Resource.String.Lbl_No_Internet_Connection);

        internal static string PleaseCheckYourAccessToken => Application.Context.GetText(Resource.String.Lbl_Error_AccessToken);
    }
}
