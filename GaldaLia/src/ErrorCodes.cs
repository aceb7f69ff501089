using System;
using System.Threading.Tasks;
using Android.App;

namespace GaldaLia
{
    /// <summary>
    /// The messages and the result of a failed request, as the article requests name them.
    /// </summary>
    internal static class ErrorCodes
    {
        internal static string NoWifiConnectFound => Application.Context.GetText(Resource.String.Lbl_No_Internet_Connection);

        internal static string ErrorCodes401 => Application.Context.GetText(Resource.String.Lbl_Please_Login);

        internal static string ErrorCodes404 => Application.Context.GetText(Resource.String.Lbl_Error);

        internal static Task<(int, object)> CheckExceptionsAsync(Exception exception, string name)
        {
            if (exception != null)
                ApiTraceLogger.LogException(exception, name);

            return Task.FromResult<(int, object)>((404, ErrorCodes404 + (exception?.Message ?? name)));
        }
    }
}
