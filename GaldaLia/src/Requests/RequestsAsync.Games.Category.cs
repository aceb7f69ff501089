/*
 * Posts game queries to BriteRio_Endpoints_List with the access token appended. Field names, fixed
 * values and messages come from static members brought in by the using static directives. Both
 * methods check LicenseState and the stored token, then parse the reply as FetchGamesObject. They
 * return 200 when its Status equals Success, otherwise 400 with an ErrorObject after logging the
 * form and reply. Any exception gives 404 with a prefixed message.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using GaldaLia.Classes.Games;
using GaldaLia.Classes.Global;
using InAppBilling.InAppCore;
using static GaldaLia.InitializeWoWonder;
using static ApiResponseParser;
using static GaldaLia.InitializeWoWonder.ApiUtilities;
using static GaldaLia.InitializeWoWonder.ApiEndpoints;
using static GaldaLia.Current;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Games
        {
            /// <summary>
            /// * Fetch All Games
            /// </summary>
            public static async Task<(int, object)> FetchTheGameAsync(string searchKey, string locale)
            {
                // Only searchKey, locale and the token come from the caller; every other key and
                // value in the form is a static member imported above.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(BinaryD(yy));
                    if (string.IsNullOrEmpty(GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(BinaryD(yz));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(xx, GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(xy, yw),
                        new KeyValuePair<string, string>(yx, searchKey),
                        new KeyValuePair<string, string>(xz, locale)
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(BriteRio_Endpoints_List + AccessToken, formContent), 4);
                    var result = await response.Content.ReadAsStringAsync();

                    var respond = JsonConvert.DeserializeObject<FetchGamesObject>(result);
                    // Status is compared with Success, yet the tuple still reports 200 on a match.
                    // An empty body deserializes to null and takes the error path.
                    if (respond?.Status == Success)
                    {
                        // The state is checked again after success, so a matching reply can still
                        // end in the catch as 404.
                        if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(BinaryD(yy));
                        return (200, respond);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(result);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, result, yu);
                    return (400, error);
                }
                catch (Exception e)
                {
                    // The catch covers either check, a failed post and unparsable JSON, and logs
                    // with the same label passed on the 400 path.
                    ApiTraceLogger.LogException(e, yu, yt, 110);
                    return (404, Js + e.Message);
                }
            }

            /// <summary>
            /// *POST Get games by category
            /// </summary>
            public static async Task<(int, object)> GetGamesByCategoryAsync(string searchKey, string page, string locale)
            {
                // Adds the caller's page to the search key and locale and sends Jb in place of yw
                // under the same key, still against BriteRio_Endpoints_List.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(BinaryD(yy));
                    // The missing-token message here is built from Ja, while FetchTheGameAsync
                    // uses yz.
                    if (string.IsNullOrEmpty(GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(BinaryD(Ja));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(xx, GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(xy, Jb),
                        new KeyValuePair<string, string>(JJ, searchKey),
                        new KeyValuePair<string, string>(JE, page),
                        new KeyValuePair<string, string>(xz, locale)
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(BriteRio_Endpoints_List + AccessToken, formContent), 4);
                    var result = await response.Content.ReadAsStringAsync();

                    var respond = JsonConvert.DeserializeObject<FetchGamesObject>(result);
                    if (respond?.Status == Success)
                    {
                        if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(BinaryD(yy));
                        return (200, respond);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(result);
                    // Logging on the error path and in the catch both use Jc as the label, so the
                    // two failure kinds are recorded under the same name.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, result, Jc);
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, Jc, Jz, 254);
                    return (404, Jd + e.Message);
                }
            }
        }
    }
}
