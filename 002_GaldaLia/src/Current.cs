using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;

// ReSharper disable PossibleNullReferenceException

namespace GaldaLia
{
    public static class Current
    {
        public static string AccessToken { get; set; }

        public static string SessionCode => AccessToken;

        internal static string ConnectionException => Android.App.Application.Context.GetText(Resource.String.Lbl_Check_Your_Network_Connection);

        internal static string AccessTokenException => Android.App.Application.Context.GetText(Resource.String.Lbl_Error_AccessToken);

        /// <summary>
        /// This method retrieves the website's settings.
        /// </summary>
        public static async Task<(int respond, object respondObject)> GetSettingsAsync()
        {
            try
            {
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new System.Exception(InitializeWoWonder.Billing.BinaryD(ResourceStringDecoder.GetString2("", 62192)));

                if (string.IsNullOrEmpty(InitializeWoWonder.Billing.GetSetting(LicenseKeys.AccessTokenKey)))
                    throw new System.Exception(InitializeWoWonder.Billing.BinaryD(ResourceStringDecoder.GetString2("", 63544)));

                var formContent = new FormUrlEncodedContent(new[]
                {
                    new System.Collections.Generic.KeyValuePair<string, string>("data", InitializeWoWonder.Billing.GetToken(LicenseKeys.AccessTokenKey)),
                });

                var response = await ApiResponseParser.ExecuteWithRetry(ApiResponseParser.Client.PostAsync(InitializeWoWonder.Options.LookupText41 + AccessToken, formContent), 4);
                var respond = await response.Content.ReadAsStringAsync();

                var getSiteSettingsObject = JsonConvert.DeserializeObject<GetSiteSettingsObject>(respond);
                if (getSiteSettingsObject?.Status == 200)
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new System.Exception(InitializeWoWonder.Billing.BinaryD(ResourceStringDecoder.GetString2("", 62192)));

                    return (200, getSiteSettingsObject);
                }

                var errorObject = JsonConvert.DeserializeObject<ErrorObject>(respond);
                await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "GetSettingsAsync");
                return (400, errorObject);
            }
            catch (System.Exception exception)
            {
                ApiTraceLogger.LogException(exception, "GetSettingsAsync", ResourceStringDecoder.GetString2("", 61915), 54);
                return (404, ResourceStringDecoder.GetString2("", 61543) + exception.Message);
            }
        }
    }
}
