using Android.App;

namespace GaldaLia
{
    internal static class AppDataReferences
    {
        internal static string Get_String_Api_Error() => Application.Context.GetText(Resource.String.Lbl_Error);
    }
}
