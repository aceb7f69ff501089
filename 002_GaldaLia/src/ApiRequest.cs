using Android.App;

namespace GaldaLia
{
    internal static class ApiRequest
    {
        internal static string ErrorMessage => Application.Context.GetText(Resource.String.Lbl_Error);
    }
}
