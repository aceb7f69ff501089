using Android.App;

namespace GaldaLia
{
    /// <summary>
    /// The library's texts as the requests read them.
    /// </summary>
    internal static class AppDataReferences
    {
        internal static string Get_String_Api_Error() => Application.Context.GetText(Resource.String.Lbl_Error);
    }
}
