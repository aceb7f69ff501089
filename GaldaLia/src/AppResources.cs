/*
 * Four read-only properties each look up one string resource through Application.Context every
 * time they are read, so no text is cached between reads.
 */
using Android.App;

namespace GaldaLia
{
    /// <summary>
    /// The library's string resources as the requests name them, beside Resource.String.
    /// </summary>
    internal static class AppResources
    {
        internal static string text_InitializeWoWonder_Exception => Application.Context.GetText(Resource.String.Lbl_CantSendRequests);

        internal static string text_RequestsAsync_Exception => Application.Context.GetText(Resource.String.Lbl_SecretEmpty);

        internal static string Text_Device_Not_Connected_Internet => Application.Context.GetText(Resource.String.InternetIsDisconnected);

        internal static string Text_Please_Login => Application.Context.GetText(Resource.String.Lbl_Please_Login);
    }
}
