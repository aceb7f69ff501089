using Android.App;

namespace GaldaLia
{
    internal static class UserDetails
    {
        internal static string AccessToken_Error => Application.Context.GetText(Resource.String.Lbl_Error_AccessToken);
    }
}
