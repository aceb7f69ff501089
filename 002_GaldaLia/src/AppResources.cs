using Android.App;

namespace GaldaLia
{
    /// <summary>
    /// The string resources (Resource.String) as the requests name them.
    /// </summary>
    public static class AppResources
    {
        public static string Text_Device_Not_Connected_Internet => Application.Context.GetText(Resource.String.InternetIsDisconnected);

        public static string Text_Please_Login => Application.Context.GetText(Resource.String.Lbl_Please_Login);
    }
}
