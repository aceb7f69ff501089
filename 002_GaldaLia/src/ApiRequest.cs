using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GaldaLia.Classes.Global;

namespace GaldaLia
{
    internal static class ApiRequest
    {
        /// <summary>
        /// Posts the server key, the request type and its fields, and reads the answer as T when its api_status is 200.
        /// </summary>
        internal static async Task<(int, object)> RequestFunction<T>(object list, string type, Dictionary<string, string> fields, string label)
        {
            if (!ApiTraceLogger.LicenseState.IsValid)
                throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(Resource.String.Lbl_No_Internet_Connection));
            if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(Resource.String.Lbl_Error_AccessToken));

            var form = new Dictionary<string, string>(fields)
            {
                ["server_key"] = InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey),
                ["type"] = type,
            };
            var formContent = new FormUrlEncodedContent(form);
            var response = await ApiResponseParser.ExecuteWithRetry(ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.WRequest + Current.AccessToken, formContent), 4);
            var json = await response.Content.ReadAsStringAsync();
            if (JsonConvert.DeserializeObject<JObject>(json)?["api_status"]?.ToString() == "200")
                return (200, JsonConvert.DeserializeObject<T>(json));

            await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, json, label);
            return (400, JsonConvert.DeserializeObject<ErrorObject>(json));
        }
    }
}
