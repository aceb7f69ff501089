/*
 * Reads the no-connection and no-token messages from Android resources on each access, so locale
 * changes show.
 */
using Android.App;

namespace GaldaLia
{
    internal static class GlobalVarWoWonder
    {
        internal static string NoConnectionAvailable => Application.Context.GetText(Resource.String.Lbl_No_Internet_Connection);

        internal static string NoAccessToken => Application.Context.GetText(Resource.String.Lbl_No_Data_acess_token);
    }
}
