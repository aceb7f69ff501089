/*
 * Cart and order calls that post url-encoded forms to the Link_Api endpoint with the access token
 * appended to the URL. Each one checks license validity and a stored token setting, builds a small
 * form led by the server key, posts it through ExecuteWithRetry and parses the body as
 * MessageObject. Status 200 returns that object; any other status reads the body again as
 * ErrorObject, passes the form and body to the trace logger and returns 400; an exception is
 * logged and returned as 404 with a decoded prefix followed by its message. Messages and labels
 * are produced by ResourceStringDecoder.DecodeString.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using InitializeBriteRio = GaldaLia.InitializeWoWonder;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Market
        {
            /// <summary>
            /// type both chooses the branch below and goes out as the form's type field; id goes
            /// out as the id field.
            /// </summary>
            public static async Task<(int api_status, dynamic respond)> AddToCart(string type, string id)
            {
                try
                {
                    // A failed guard throws a message built through BinaryD from a decoded string,
                    // and the catch turns it into the 404 result.
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 59580)));

                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 58206)));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)), new KeyValuePair<string, string>("type", type), new KeyValuePair<string, string>("id", id),
                    });

                    HttpResponseMessage response = null;
                    // The request is sent only when type equals one of two decoded strings.
                    if (type == ResourceStringDecoder.DecodeString("", 58618))
                    {
                        response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.Link_Api + Current.AccessToken, formContent), 4);
                    }
                    else if (type == ResourceStringDecoder.DecodeString("", 61298))
                    {
                        response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.Link_Api + Current.AccessToken, formContent), 4);
                    }

                    var content = await response.Content.ReadAsStringAsync();
                    var json = JsonConvert.DeserializeObject<MessageObject>(content);
                    // Status is read without a null check, so a body that deserializes to null
                    // throws here and the catch returns 404.
                    if (json.Status == 200)
                        return (200, json);
                    else
                    {
                        // The same response text is parsed a second time, so one body supplies
                        // both the status check and the error details.
                        var error = JsonConvert.DeserializeObject<ErrorObject>(content);

                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, content, ResourceStringDecoder.DecodeString("", 62835));
                        return (400, error);
                    }
                }

                catch (Exception e)
                {
                    // The same decoded label tags both the trace for a failed reply and the
                    // exception log.
                    ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 62835), ResourceStringDecoder.DecodeString("", 62948), 221);
                    return (404, ResourceStringDecoder.DecodeString("", 59080) + e.Message);
                }
            }

            /// <summary>
            /// The cost argument is sent as the id field of a delete_from_cart request.
            /// </summary>
            public static async Task<(int api_status, dynamic respond)> DeleteFromCart(string cost)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 58701)));

                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 58489)));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)), new KeyValuePair<string, string>("type", "delete_from_cart"), new KeyValuePair<string, string>("id", cost),
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.Link_Api + Current.AccessToken, formContent), 4);

                    var content = await response.Content.ReadAsStringAsync();
                    // As in AddToCart, a null parse throws at the Status read and ends in the 404
                    // result.
                    var json = JsonConvert.DeserializeObject<MessageObject>(content);
                    if (json.Status == 200)
                        return (200, json);
                    else
                    {
                        var error = JsonConvert.DeserializeObject<ErrorObject>(content);

                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, content, ResourceStringDecoder.DecodeString("", 57686));
                        return (400, error);
                    }
                }

                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 57686), ResourceStringDecoder.DecodeString("", 57963), 336);
                    return (404, ResourceStringDecoder.DecodeString("", 63173) + e.Message);
                }
            }

            /// <summary>
            /// hashId is sent under the form field mobile and card_number under its own name; the
            /// type value is decoded each time the form is built.
            /// </summary>
            public static async Task<(int api_status, dynamic respond)> OrderProInfo(string hashId, string card_number)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 58960)));

                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 62448)));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)), 
                        new KeyValuePair<string, string>("type", ResourceStringDecoder.DecodeString("", 63458)),
                        new KeyValuePair<string, string>("mobile", hashId),
                        new KeyValuePair<string, string>("card_number", card_number), 
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.Link_Api + Current.AccessToken, formContent), 4);

                    var content = await response.Content.ReadAsStringAsync();
                    // Status 200 returns the parsed MessageObject; any other status takes the
                    // ErrorObject and trace path shown above.
                    var json = JsonConvert.DeserializeObject<MessageObject>(content);
                    if (json.Status == 200)
                        return (200, json);
                    else
                    {
                        var error = JsonConvert.DeserializeObject<ErrorObject>(content);

                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, content, ResourceStringDecoder.DecodeString("", 62172));
                        return (400, error);
                    }
                }

                catch (Exception e)
                {
                    // The trace on a failed reply and this exception log share one decoded label,
                    // so both records for a failed call carry the same tag.
                    ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 62172), ResourceStringDecoder.DecodeString("", 63431), 298);
                    return (404, ResourceStringDecoder.DecodeString("", 59842) + e.Message);
                }
            }
        }
    }
}
