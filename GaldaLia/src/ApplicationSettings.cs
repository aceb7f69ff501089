/*
 * Exposes three localized request error texts, each read anew from the application's resources on
 * every access.
 */
using Android.App;

namespace GaldaLia
{
    /// <summary>
    /// The texts of the requests' errors.
    /// </summary>
    internal static class ApplicationSettings
    {
        internal static string NoConnectionException => Application.Context.GetText(Resource.String.Lbl_No_Internet_Connection);

        internal static string NoUserToken => Application.Context.GetText(Resource.String.Lbl_No_Data_acess_token);

        /// <summary>
        /// Reads the same resource as ApiRequest.ErrorMessage and Base.ApiConnectionError.
        /// </summary>
        internal static string FailRespondExceptionMessage => Application.Context.GetText(Resource.String.Lbl_Error);
    }
}
