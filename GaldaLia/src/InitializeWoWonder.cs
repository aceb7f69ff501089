/*
 * Initialize sets up the library from the host app's data. It stores the report mode and asks
 * LicenseKeys.Dd for the site settings. When Dd returns a site, Initialize configures the shared
 * HttpClient and records the website address and the extended flag. Because the method is async
 * void, callers can't await it, and exceptions it throws after its first await go to the
 * synchronization context rather than to the caller.
 */
using System;
using InAppBilling.InAppCore;

namespace GaldaLia
{
    public partial class InitializeWoWonder
    {
        /// <summary>
        /// Get current Website Url 
        /// </summary>
        public static string WebsiteUrl { get; internal set; }

        /// <summary>
        /// Get Server Key 
        /// </summary>
        public static string ServerKey { get; internal set; }

        /// <summary>
        /// Get IsExtended 
        /// </summary>
        public static bool IsExtended { get; internal set; }

        /// <summary>
        /// Get Apis Report Mode 
        /// </summary>
        public static bool SetApisReportMode { get; internal set; }

        internal static LicenseKeys Billing;
        internal static LookupStrings Options;
        internal static (string, bool) SettingsResult;
        public enum ConnectionType
        {
            Socket,
            RestApi
        }

        public static async void Initialize(string data, string packageName, bool openSsl, bool reportMode)
        {
            try
            {
                SetApisReportMode = reportMode;
                Billing = new LicenseKeys();
                // Item1 is the site address passed to ConfigureClient, and Item2 is the extended
                // flag.
                SettingsResult = await Billing.Dd(data, packageName);  
                if (SettingsResult.Item1 != null)
                {
                    Options = new LookupStrings();

                    // WebsiteUrl becomes null when ConfigureClient fails, because that method
                    // returns null instead of throwing.
                    WebsiteUrl = ApiResponseParser.ConfigureClient(SettingsResult.Item1, openSsl);

                    IsExtended = SettingsResult.Item2;
                }
                else
                {
                    throw new System.Exception(Billing.BinaryD(ResourceStringDecoder.GetString2("", 63219)));
                }
            }
            catch (Exception exception)
            {
                // Every failure, including the one thrown just above, is logged and then replaced
                // by a new exception, so the original message reaches only the log.
                ApiTraceLogger.LogException(exception, "InitializeWoWonder", ResourceStringDecoder.GetString2("", 61841), 44);
                throw new System.Exception(Billing.BinaryD(ResourceStringDecoder.GetString2("", 57588)));
            }
        }
    }
}
