/*
 * Two private properties read localized no-connection and missing-token messages from Android
 * string resources through the application context on every access.
 */
using Android.App;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Group
        {
            private static string ConnectionIsNotActive => Application.Context.GetText(Resource.String.InternetIsDisconnected);

            private static string AccessTokenIsNull => Application.Context.GetText(Resource.String.Lbl_No_Data_acess_token);
        }
    }
}
