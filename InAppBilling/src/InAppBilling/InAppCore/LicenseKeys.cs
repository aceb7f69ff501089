using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;

namespace InAppBilling.InAppCore
{
    /// <summary>
    /// The licence core: checks the licence data of the host app and keeps what an accepted licence gives.
    /// Licence data reads "cipher€*€sealed": cipher is the package name encrypted with the library key,
    /// sealed is the licence text ("site address\nserver key\nextended") encrypted and signed with the package name as password.
    /// </summary>
    public class LicenseKeys
    {
        internal const string Separator = "€*€";

        private static readonly Dictionary<string, (string Setting, string Token)> Keys = new Dictionary<string, (string, string)>();

        /// <summary>
        /// The key under which the accepted licence's site address and server key are kept
        /// </summary>
        public static string AccessTokenKey { get; set; }

        /// <summary>
        /// The stored licence preference of the accepted licence
        /// </summary>
        public static string Ps { get; set; }

        internal Task<(string, bool)> Dd(string data, string packageName)
        {
            try
            {
                var parts = data?.Split(Separator);
                if (parts == null || parts.Length != 2 || string.IsNullOrEmpty(packageName) || !SkuFilter.IsNotInBlockedList(packageName) || SkuFilter.DecryptText(parts[0]) != packageName)
                    return Task.FromResult<(string, bool)>((null, false));

                var licence = PayloadCodec.DecryptTextWithPassword(parts[1], packageName)?.Split('\n');
                if (licence == null || licence.Length != 3 || string.IsNullOrEmpty(licence[0]))
                    return Task.FromResult<(string, bool)>((null, false));

                return Task.FromResult(Accept(data, licence[0], licence[1], licence[2] == "1"));
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
                return Task.FromResult<(string, bool)>((null, false));
            }
        }

        /// <summary>
        /// Keeps what an accepted licence gives: the site address and server key, the stored licence preference and the payload.
        /// </summary>
        internal static (string, bool) Accept(string payload, string siteUrl, string serverKey, bool extended)
        {
            AccessTokenKey = Guid.NewGuid().ToString("N");
            Keys[AccessTokenKey] = (siteUrl, serverKey);

            var name = ResourceStringTable.Lookup("'=\u001b(1", 61689);
            Ps = ResourceStringTable.Lookup("\u001fG9/G:\rp1p1", 61955) + Separator + AccessTokenKey;
            Application.Context.GetSharedPreferences(name, FileCreationMode.Private).Edit().PutString(name, Ps).Apply();

            PurchaseVerifier.LastPayload = payload;
            return (siteUrl, extended);
        }

        public string BinaryD(string text)
        {
            return text;
        }

        public string GetSetting(string key)
        {
            return !string.IsNullOrEmpty(key) && Keys.TryGetValue(key, out var value) ? value.Setting : null;
        }

        public string GetToken(string key)
        {
            return !string.IsNullOrEmpty(key) && Keys.TryGetValue(key, out var value) ? value.Token : null;
        }
    }
}
