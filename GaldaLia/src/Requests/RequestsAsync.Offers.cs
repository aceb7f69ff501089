/*
 * Wraps two offer calls. One fetches offer posts through the shared ApiRequest.RequestFunction
 * helper and caches the list in ListUtils.OffersList; the other posts an edit form and maps the
 * reply onto a status tuple. The fetch passes on whatever code the helper returns, and it changes
 * the cached list only on a 200 that carries an OffersObject. The edit returns the success object
 * with 200, a parsed ErrorObject with 400 after a trace upload, or the exception message with 404.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using InAppBilling.InAppCore;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Offers;
using Client = GaldaLia.Resource.String;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        /// <summary>
        /// Offers.offset >= 0 (Default is '0' => offset = 0)
        /// Offers.limit = '[{ @number > 0 }]' (limit = 25 in case you did not send more)
        /// if you did not send any parameter, by default, it pass limit = 25, offset = 0 
        /// </summary>
        public static partial class Offers
        {
            /// <summary>
            /// Both arguments are strings with defaults, so a call with no arguments posts limit
            /// "25" and offset "0". ListUtils.OffersList is handed to the helper and may also be
            /// overwritten below.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> FetchOffersPostAsync(string limit = "25", string offset = "0")
            {
                try
                {
                    var dataOthers = new Dictionary<string, string>
                    {
                        {"limit", limit},
                        {"offset", offset}
                    };

                    (int apiStatus, object respond) = await ApiRequest.RequestFunction<OffersObject>(ListUtils.OffersList, "fetch_offers_post", dataOthers, "Others/FetchOffersPosts").ConfigureAwait(false);
                    switch (apiStatus)
                    {
                        // Only a 200 with an OffersObject replaces the shared list, so any other
                        // code or type keeps the previous cache. result.Offers is stored as given,
                        // even when it is null.
                        case 200 when respond is OffersObject result:
                            ListUtils.OffersList = result.Offers;
                            break;
                    }

                    // Task.FromResult is awaited at once, so this just returns the tuple the
                    // helper produced.
                    return await Task.FromResult((apiStatus, respond));
                }
                catch (System.Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    // On an exception, the bare exception message becomes the respond value with
                    // code 404.
                    return await Task.FromResult((404, e.Message));
                }
            }

            // EDIT OFFERS USING DATA (EDIT OFFERS)
            public static async Task<(int apiStatus, object respond)> EditOfferAsync(Dictionary<string, string> dict)
            {
                try
                {
                    // When the offer tab is switched off in AppSettings, no request is sent; the
                    // throw is turned into a 404 by the catch.
                    if (!AppSettings.ShowOfferPostTab)
                        throw new System.Exception(InitializeWoWonder.ApiUtilities.BinaryD(Client.NetworkOperationCanceled));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new System.Exception(InitializeWoWonder.ApiUtilities.BinaryD(Client.ErrorAPIKey));

                    // The dictionary is posted exactly as given and no token is added here, so any
                    // token or action field has to come from the caller's dictionary. A null
                    // dictionary throws and returns 404.
                    var formContent = new FormUrlEncodedContent(dict);
                    // Because of ConfigureAwait(false), the reading and parsing below may continue
                    // off the caller's synchronization context.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.FunctionUpdateGalleryPost + Current.AccessToken, formContent), 4).ConfigureAwait(false);

                    var respondString = await response.Content.ReadAsStringAsync();
                    var contentObject = JsonConvert.DeserializeObject<GalleryPostObject>(respondString);

                    // The reply is read as GalleryPostObject and judged by ApiStatus. Anything
                    // else, including null from an empty body, takes the error path.
                    if (contentObject?.ApiStatus == 200)
                    {
                        return (200, contentObject);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(respondString);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respondString, "EditOffer").ConfigureAwait(false);
                    return (400, error);
                }
                catch (System.Exception e)
                {
                    ApiTraceLogger.LogException(e, "EditOffer");
                    return (404, "Text Null: " + e.Message);
                }
            }
        }
    }
}
