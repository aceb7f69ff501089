using Android.App;

namespace GaldaLia
{
    /// <summary>
    /// Messages of the requests, under the name the call requests give them.
    /// </summary>
    internal static class Communication
    {
        internal static string CheckConnectivityOfDevice => Application.Context.GetText(Resource.String.Lbl_CheckYourInternetConnection);

        internal static string CheckWebsite => Application.Context.GetText(Resource.String.Lbl_YouNeedAPIKey);
    }
}
