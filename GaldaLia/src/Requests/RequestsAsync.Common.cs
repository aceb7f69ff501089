/*
 * Builds a form-encoded POST that requests general data for the logged-in user. It sends the POST
 * through ApiResponseParser.ExecuteWithRetry with a count of 4. The raw response then goes to
 * ApiResponseParser.GetGeneralData, which produces the (code, object) pair returned to the caller.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static class Common
        {
            /// <summary>
            /// *POST  Get general data for Logged in user, read by ApiResponseParser.GetGeneralData
            /// </summary>
            public static async Task<(int, object)> GetGeneralDataAsync(string fetch, bool seen, bool onlineEnabled, string deviceId, string offset)
            {
                // The two flags are sent as "1" or "0". Unlike the Event and Funding requests, no
                // license or stored-token check runs first and there is no try/catch, so any
                // failure in building, sending or parsing reaches the caller as an exception.
                var formContent = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                    new KeyValuePair<string, string>("fetch", fetch),
                    new KeyValuePair<string, string>("seen", seen ? "1" : "0"),
                    new KeyValuePair<string, string>("online_enabled", onlineEnabled ? "1" : "0"),
                    new KeyValuePair<string, string>("device_id", deviceId),
                    new KeyValuePair<string, string>("offset", offset),
                });

                var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GeneralData + Current.AccessToken, formContent), 4);
                return await ApiResponseParser.GetGeneralData(response);
            }
        }
    }
}
