using System;

namespace GaldaLia.Classes.Global
{
    internal static class Methods
    {
        public static void DisplayReportResultTrack(Exception exception) => ApiTraceLogger.LogException(exception);

        public static class GetApiUrl
        {
            public static string GetUrlType(string type) => InitializeWoWonder.WebsiteUrl + "/app_api.php?application=phone&type=" + type + "&access_token=" + Current.AccessToken;
        }

        public static class Phone
        {
            public const string PhoneCheck = nameof(PhoneCheck);
        }
    }
}
