/*
 * Requests nearby businesses from the business-map endpoint as a form post and turns the outcome
 * into a status code paired with a payload. A 200 carries the parsed NearbyBusinessesObject, a 400
 * carries an ErrorObject after the exchange is traced, and a 404 carries the message of any
 * exception thrown along the way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using InAppBilling.InAppCore;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Posts;
using GaldaLia.Classes.User;
using Client = GaldaLia.Resource.String;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Nearby
        {
            // Nearby Users Start
            public static async Task<(int apiStatus, object respond)> GetNearbyBusinessAsync(string users_ids, string lastLocationUpdate, string limit, string offset)
            {
                // Every throw below, including the guard checks, lands in the catch, so callers
                // tell failures apart only by the returned code.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(Client.NetworkOperationCanceled));

                    // An empty access-token setting stops the call before any network work.
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(Client.ErrorAPIKey));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "get_near_by_businesss"),
                        new KeyValuePair<string, string>("user_ids", users_ids),
                        new KeyValuePair<string, string>("last_update", lastLocationUpdate),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("offset", offset),
                    });
                    // The lambda issues a fresh PostAsync on each attempt, with the access token
                    // appended to the endpoint URL.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.BusinessMapAsync + Current.AccessToken, formContent), 4);

                    var respondString = await response.Content.ReadAsStringAsync();
                    // The null-conditional check below lets a null result fall through to the
                    // error path rather than throw.
                    var contentObject = JsonConvert.DeserializeObject<NearbyBusinessesObject>(respondString);

                    if (contentObject?.ApiStatus == 200)
                    {
                        // The license state is checked again after a successful reply, so a valid
                        // result is dropped and becomes a 404 if the state has changed.
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(Client.NetworkOperationCanceled));

                        return (200, contentObject);
                    }

                    // Any non-200 status, or a missing one, is parsed again as an ErrorObject.
                    var error = JsonConvert.DeserializeObject<ErrorObject>(respondString);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respondString, "NearByBusiness");
                    return (400, error);
                }
                catch (Exception e)
                {
                    // This logs under the same NearByBusiness tag that the error path uses for
                    // tracing.
                    ApiTraceLogger.LogException(e, "NearByBusiness", "GetNearbyBusinessAsync", 106);
                    return (404, e.Message);
                }
            }
            // Nearby Users End
        }
    }
}
