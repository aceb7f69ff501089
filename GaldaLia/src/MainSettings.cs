using Android.App;

namespace GaldaLia
{
    /// <summary>
    /// The text of the requests' refusal.
    /// </summary>
    internal static class MainSettings
    {
        internal static string ErrorNotIsString => Application.Context.GetText(Resource.String.Lbl_SomeThingWentWrong);
    }
}
