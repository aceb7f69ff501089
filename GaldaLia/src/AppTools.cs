/*
 * Gives localized error texts read from the application context, plus simple checks of the network
 * interfaces, the time zone and the license state.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using Android.App;

namespace GaldaLia
{
    internal static class AppTools
    {
        /// <summary>
        /// The application's resources: Application.Context.Resources.
        /// </summary>
        public static Android.Content.Res.Resources GetResources() => Application.Context.Resources;

        internal static string NoInternetConnection => Application.Context.GetText(Resource.String.Lbl_No_Internet_Connection);

        internal static string ApiKeysNotSet => Application.Context.GetText(Resource.String.Lbl_YouNeedAPIKey);

        internal static string ErrorRequest => Application.Context.GetText(Resource.String.Lbl_Error);

        internal static bool CheckWifiOrMobileData()
        {
            // True as soon as any interface reports Up; it does not test whether a server can be
            // reached.
            return NetworkInterface.GetAllNetworkInterfaces().Any(networkInterface => networkInterface.OperationalStatus == OperationalStatus.Up);
        }

        internal static string GetTimeZone()
        {
            return TimeZoneInfo.Local.Id;
        }

        /// <summary>
        /// Returns the shared license flag and consults no network, so it turns false after a
        /// failed ValidateLicense or an empty token key in WithRetry.
        /// </summary>
        internal static bool CheckInternetConnection() => ApiTraceLogger.LicenseState.IsValid;

        internal static string PleaseCheckYourAccessToken => Application.Context.GetText(Resource.String.Lbl_Error_AccessToken);
    }
}
