using System;
using System.Linq;
using System.Net.NetworkInformation;

namespace GaldaLia
{
    internal static class AppTools
    {
        internal static bool CheckWifiOrMobileData()
        {
            return NetworkInterface.GetAllNetworkInterfaces().Any(networkInterface => networkInterface.OperationalStatus == OperationalStatus.Up);
        }

        internal static string GetTimeZone()
        {
            return TimeZoneInfo.Local.Id;
        }
    }
}
