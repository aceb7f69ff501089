/*
 * Sends three form-encoded POST calls for the signed-in session: following or unfollowing a user,
 * answering a follow request for a user, and posting a latitude/longitude pair to the location
 * endpoint. Form field names, error keys and log labels all come from
 * ResourceStringDecoder.DecodeString with numeric keys, so the values sent depend on those keys
 * rather than on literals here. Each method checks the license state and the stored access token,
 * then posts through ApiResponseParser.ExecuteWithRetry with Current.AccessToken appended to the
 * endpoint. It returns (200, parsed object), (400, ErrorObject) after passing the exchange to
 * SendFormUrlEncodedAsync, or (404, message) on any exception.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.User;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Global
        {
            /// <summary>
            /// One endpoint serves both directions. The unfollow flag picks which decoded value
            /// goes into the third form field, and the default false selects the other one.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> Follow_User(string userId, bool unfollow = false)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 60974)));
                    // A switch on a bool with only a true case acts as an if: an empty token
                    // setting throws, and any other value lets execution continue.
                    switch (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                    {
                        case true:
                            throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 59269)));
                    }

                    // Example: Follow_User(id, true) sends the value decoded from key 58922, while
                    // Follow_User(id) sends the value from key 63268.
                    var hashString = unfollow ? ResourceStringDecoder.DecodeString("", 58922) : ResourceStringDecoder.DecodeString("", 63268);

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 62778), InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 58089), userId),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 60891), hashString),
                    });


                    // Posts to Follows. The lambda lets ExecuteWithRetry issue the request itself,
                    // reusing the same form content for every call it makes.
                    var respond = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.Follows + Current.AccessToken, formContent), 4);

                    var stringContent = await respond.Content.ReadAsStringAsync();
                    var check = JsonConvert.DeserializeObject<MessageObject>(stringContent);
                    // check?.Status is null when the body deserializes to null; that falls to
                    // default and is reported as 400.
                    switch (check?.Status)
                    {
                        case 200:
                            return (200, check);
                        default:
                            var error = JsonConvert.DeserializeObject<ErrorObject>(stringContent);
                            // The same decoded key names the method both in this trace and in the
                            // exception log below.
                            await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, stringContent, ResourceStringDecoder.DecodeString("", 62068));
                            return (400, error!);
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 62068), ResourceStringDecoder.DecodeString("", 62658), 135);
                    // The catch also covers the guard exceptions, so a missing token surfaces as
                    // 404 with the decoded prefix followed by the exception message.
                    return (404, ResourceStringDecoder.DecodeString("", 57667) + e.Message);
                }
            }

            //##############################################################################################
            public static async Task<(int apiStatus, object respond)> Follows_Request(string userId)
            {
                // Follows_Request sends only the token and the target user id, with no flag
                // choosing an outcome. A 200 reply is parsed as FollowUserObject rather than
                // MessageObject.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 60574)));
                    switch (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                    {
                        case true:
                            throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 63250)));
                    }

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 57857), InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 58651), userId)
                    });


                    // Posts to FollowsRequest with the same retry wrapper and form reuse as
                    // Follow_User.
                    var respond = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.FollowsRequest + Current.AccessToken, formContent), 4);

                    var stringContent = await respond.Content.ReadAsStringAsync();
                    var check = JsonConvert.DeserializeObject<FollowUserObject>(stringContent);
                    switch (check?.Status)
                    {
                        case 200:
                            return (200, check);
                        default:
                            var error = JsonConvert.DeserializeObject<ErrorObject>(stringContent);
                            // Logged under the same decoded label that the catch below uses.
                            await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, stringContent, ResourceStringDecoder.DecodeString("", 59379));
                            return (400, error!);
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 59379), ResourceStringDecoder.DecodeString("", 59057), 262);
                    return (404, ResourceStringDecoder.DecodeString("", 59321) + e.Message);
                }
            }

            //##############################################################################################
            public static async Task<(int apiStatus, object respond)> add_last_location_info(string lat, string log)
            {
                // add_last_location_info posts lat and log as the strings given. No range or
                // format check is made before sending.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 59519)));
                    switch (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                    {
                        case true:
                            throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 59710)));
                    }
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 57611), InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 61786), lat),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 59948), log)
                    });

                    var respond = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.LocationInfo + Current.AccessToken, formContent), 4);

                    var stringContent = await respond.Content.ReadAsStringAsync();
                    // A 200 reply is parsed as LastActivitiesObject; a null result or any other
                    // status goes to the error branch.
                    var check = JsonConvert.DeserializeObject<LastActivitiesObject>(stringContent);
                    switch (check?.Status)
                    {
                        case 200:
                            // Of the three methods here, only this one checks the license again
                            // after a successful reply. A change during the await turns the result
                            // into a 404.
                            if (!ApiTraceLogger.LicenseState.IsValid)
                                throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 59519)));
                            return (200, check);
                        default:
                            var error = JsonConvert.DeserializeObject<ErrorObject>(stringContent);
                            await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, stringContent, ResourceStringDecoder.DecodeString("", 60047));
                            return (400, error!);
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 60047), ResourceStringDecoder.DecodeString("", 58517), 719);
                    // Unlike the other two methods, the 404 payload carries no prefix, only
                    // e.Message.
                    return (404, e.Message);
                }
            }

            //##############################################################################################
        }
    }
}
