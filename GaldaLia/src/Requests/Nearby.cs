/*
 * Queries nearby users, businesses and shops from the remote API, each as a static async method
 * returning a status code with either a parsed object or an error text. Every method checks
 * ApiTraceLogger.LicenseState and the presence of the access-token setting, then builds a
 * URL-encoded form whose type field names the action and posts it through
 * ApiResponseParser.ExecuteWithRetry to ApiEndpoints.BaseUrl with Current.AccessToken appended.
 * Status 200 in the parsed reply returns 200 with the object; another parsed status returns 400
 * with an ErrorObject after the form and reply go to ApiTraceLogger.SendFormUrlEncodedAsync; any
 * exception returns 404 with "Error " plus its message. The users call takes free-form extra
 * fields from a dictionary, while businesses and shops send a fixed set of paging and filter
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Nearby;
using static GaldaLia.InitializeWoWonder;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Nearby
        {
            //========================== Function ==========================

            /// <summary>
            ///  Get Nearby Using API v4
            /// </summary>
            public static async Task<(int apiStatus, object respond)> GetNearbyUsersAsync(Dictionary<string, string> dict)
            {
                // The single try means callers never see exceptions; a missing license, missing
                // token setting, network failure or non-JSON reply all surface as apiStatus 404.
                try
                {
                    // Both checks raise the same message for code 105, so the returned text does
                    // not distinguish the two causes.
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(GetErrorResult.GetErrorMessage(105));

                    if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(GetErrorResult.GetErrorMessage(105));

                    // access_token and type are always the first two fields, and caller entries
                    // are appended after them.
                    List<KeyValuePair<string, string>> formList = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("access_token", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "get_nearby_users"),
                    };

                    // A null or empty dict sends only those two fields. Keys are not filtered, so
                    // a dict entry named "type" would be sent as a second type field alongside the
                    // fixed one.
                    if (dict != null)
                    {
                        formList.AddRange(dict.Select(item => new KeyValuePair<string, string>(item.Key, item.Value)));
                    }

                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(formList);
                    // The form object is shared between the retried post lambda and the later
                    // trace call; 4 is passed to ExecuteWithRetry as given.
                    var respond = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.BaseUrl + Current.AccessToken, formContent), 4);

                    var result = await respond.Content.ReadAsStringAsync();

                    // A body that parses to null, or that has any Status but 200, goes to the
                    // error branch, while a body that is not JSON throws and ends as 404.
                    var data = JsonConvert.DeserializeObject<JsonObject>(result);
                    if (data?.Status == 200)
                    {
                        return (200, data);
                    }

                    ErrorObject error = JsonConvert.DeserializeObject<ErrorObject>(result);
                    // Tracing is awaited before returning, so if it throws the caller gets 404
                    // instead of 400.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, result);
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    // respond is a string on this path and a typed object on the others, so
                    // callers should branch on apiStatus before casting.
                    return (404, "Error " + e.Message);
                }
            }



            //========================== Function Businesses ==========================


            /// <summary>
            /// Get Nearby Businesses 
            /// </summary>
            /// <param name="limit">  The number of the businesses you would like to receive. </param>
            /// <param name="offset"> Offset is where the API should start returning results </param>
            /// <param name="name">  The name of the business that you would like to search  </param>
            /// <param name="distance"> The businesses nearby to the current user (in Km). </param>

            public static async Task<(int apiStatus, object respond)> GetNearbyBusinessesAsync(string limit = "25", string offset = "0", string name = "", string distance = "")
            {
                // Same checks and response handling as GetNearbyUsersAsync, but with a fixed field
                // set and TypeCodeObject as the success type.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(GetErrorResult.GetErrorMessage(105));

                    if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(GetErrorResult.GetErrorMessage(105));

                    // All six fields are always sent, including name and distance when empty; with
                    // the defaults the form carries limit=25, offset=0 and empty name and
                    // distance. Values are not parsed, so a non-numeric limit reaches the server
                    // unchanged.
                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "get_nearby_businesses"),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("offset", offset),
                        new KeyValuePair<string, string>("name", name),
                        new KeyValuePair<string, string>("distance", distance)
                    });

                    var respond = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.BaseUrl + Current.AccessToken, formContent), 4);

                    var result = await respond.Content.ReadAsStringAsync();

                    // Success depends only on Status == 200 in the parsed body; the HTTP status of
                    // respond is not read.
                    var data = JsonConvert.DeserializeObject<TypeCodeObject>(result);
                    if (data?.Status == 200)
                    {
                        return (200, data);
                    }

                    // The error body is parsed before tracing, so a failed trace still loses this
                    // ErrorObject and returns 404.
                    ErrorObject error = JsonConvert.DeserializeObject<ErrorObject>(result);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, result);
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    return (404, "Error " + e.Message);
                }
            }

            //========================== Function Shops ==========================

            /// <summary>
            /// Get Nearby Shops 
            /// </summary>
            /// <param name="limit">  The number of the shops you would like to receive. </param>
            /// <param name="offset"> Offset is where the API should start returning results </param>
            /// <param name="name">  The name of the shop that you would like to search  </param>
            /// <param name="distance"> The shops nearby to the current user (in Km). </param>
            public static async Task<(int apiStatus, object respond)> GetNearbyShopsAsync(string limit = "25", string offset = "0", string name = "", string distance = "")
            {
                // Differs from GetNearbyBusinessesAsync only in the type value; both send
                // identical fields and parse the same TypeCodeObject.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(GetErrorResult.GetErrorMessage(105));

                    if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(GetErrorResult.GetErrorMessage(105));

                    // Defaults match the businesses call, so an argument-free call sends limit=25,
                    // offset=0 and empty name and distance.
                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "get_nearby_shops"),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("offset", offset),
                        new KeyValuePair<string, string>("name", name),
                        new KeyValuePair<string, string>("distance", distance)
                    });

                    var respond = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.BaseUrl + Current.AccessToken, formContent), 4);

                    var result = await respond.Content.ReadAsStringAsync();

                    // A reply with Status 200 is returned as is; callers cast respond to
                    // TypeCodeObject only when apiStatus is 200.
                    var data = JsonConvert.DeserializeObject<TypeCodeObject>(result);
                    if (data?.Status == 200)
                    {
                        return (200, data);
                    }

                    ErrorObject error = JsonConvert.DeserializeObject<ErrorObject>(result);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, result);
                    return (400, error);
                }
                catch (Exception e)
                {
                    // Exceptions are logged and flattened into the 404 string result, as in the
                    // other methods.
                    ApiTraceLogger.LogException(e);
                    return (404, "Error " + e.Message);
                }
            }
        }
    }
}
