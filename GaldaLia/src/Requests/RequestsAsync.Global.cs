/*
 * Wraps account and social calls to a remote API as async methods that each return an HTTP-like
 * status number paired with a payload. Most methods follow one path: check
 * ApiTraceLogger.LicenseState.IsValid and that a stored access-token setting is non-empty, build a
 * form body carrying that token and an action value, POST it to the endpoint constant with
 * Current.AccessToken appended, and deserialize the JSON reply into a typed object. After a
 * successful status field the license state is checked again before returning 200. Otherwise the
 * body is read as an ErrorObject, the request and reply are passed to ApiTraceLogger, and 400 is
 * returned, while methods with a try/catch turn any exception into a logged 404. Callers must test
 * the int before casting the object, since it may be a typed response, an ErrorObject or a raw
 * string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using GaldaLia.Classes.Global;
using InAppBilling.InAppCore;
using static GaldaLia.InitializeWoWonder;
using Newtonsoft.Json;
using static ApiResponseParser;
using static GaldaLia.InitializeWoWonder.ApiUtilities;
using static GaldaLia.InitializeWoWonder.ApiEndpoints;
using static GaldaLia.Current;
using GaldaLia.Classes.User;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Global
        {
            /// <summary>
            /// * Set Browser Time
            /// </summary>
            public static async Task<(int, object)> SetBrowserAsync()
            {
                // Sends a fixed body of ev set to "0" and three empty fields. Unlike the methods
                // below, this one skips the license and stored-token checks and has no try/catch,
                // so a network failure or a body that is not JSON throws straight to the caller.
                var formContent = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>(ev, "0"),
                    new KeyValuePair<string, string>(BD, ""),
                    new KeyValuePair<string, string>(DF, ""),
                    new KeyValuePair<string, string>(BE, ""),
                });

                // The using declaration disposes the response when the method returns, on every
                // return path. The URL is the endpoint constant with Current.AccessToken appended;
                // this is a separate source from the token placed in the body by the other
                // methods.
                using var response = await ApiResponseParser.Client.PostAsync(BriteRio_Endpoints_List + Current.AccessToken, formContent);
                var result = await response.Content.ReadAsStringAsync();
                // These four server and gateway statuses short-circuit to 400 with the raw body
                // text, so JsonConvert never reads it. Any other non-success status, such as 404
                // or 401, falls through to the parse below.
                if (response.StatusCode is System.Net.HttpStatusCode.ServiceUnavailable or System.Net.HttpStatusCode.InternalServerError or System.Net.HttpStatusCode.Forbidden or System.Net.HttpStatusCode.BadGateway)
                {
                    return (400, result);
                }

                // The null-conditional chain on the next line covers both a null deserialization
                // result and missing nested fields, so only a populated error text reaches the
                // trace logger.
                var error = JsonConvert.DeserializeObject<ErrorObject>(result);
                if (error?.Errors?.ErrorText != null)
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, result, BF);

                // Returns 200 with the raw string, not a typed object, even when an error text was
                // found and logged above. The caller gets no signal of a reported error from the
                // status number.
                return (200, result);

            }

            /// <summary>
            /// *POST  Get many users data by list
            /// </summary>
            public static async Task<(int, object)> GetManyUsersDataAsync(string userId)
            {
                // The try block covers the gates, the request, the parse and the trace call, so a
                // failure in any of them ends in the catch below with status 404 instead of an
                // exception.
                try
                {
                    // License gate before any network work. The thrown message comes from
                    // BinaryD(yy) and is caught by this method's own catch, so the caller sees it
                    // only as the text after Js in a 404 result.
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(BinaryD(yy));
                    // The gate tests GetSetting for the key, while the body below reads GetToken
                    // for the same key. Both must be in place: an empty setting stops the call
                    // here, before any request is built.
                    if (string.IsNullOrEmpty(GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(BinaryD(BG));

                    // Four fields: the token under xx, the action constant BH under xy, the
                    // requested user id under yx, and the fixed pair BI=BJ. The userId is sent
                    // exactly as given.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(xx, GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(xy, BH),
                        new KeyValuePair<string, string>(yx, userId),
                        new KeyValuePair<string, string>(BI, BJ),
                    });

                    // The same URL shape as SetBrowserAsync, with AccessToken reached through the
                    // static import of Current.
                    using var response = await ApiResponseParser.Client.PostAsync(BriteRio_Endpoints_List + AccessToken, formContent);
                    var result = await response.Content.ReadAsStringAsync();

                    // Success depends on the parsed Status matching Success, not on the HTTP
                    // status. A non-JSON reply throws here and is reported as 404.
                    var respond = JsonConvert.DeserializeObject<GetProfileUserObject>(result);
                    if (respond?.Status == Success)
                    {
                        // The license is checked again after the server has answered. If it fails
                        // now, the catch reports 404 even though the server call succeeded, and
                        // the parsed response is dropped.
                        if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(BinaryD(yy));

                        return (200, respond);
                    }

                    // The same body is parsed again as an ErrorObject. Its fields may be null if
                    // the reply had a different shape; the object is returned as it is.
                    var error = JsonConvert.DeserializeObject<ErrorObject>(result);
                    // The full form content, including the token field, and the raw reply go to
                    // the trace logger tagged BG. This call is awaited, so an exception thrown by
                    // it also turns the result into 404.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, result, BG);
                    return (400, error);
                }
                catch (Exception e)
                {
                    // Logs the exception with this method's tag values. The returned 404 is a
                    // local code for "exception caught", not an HTTP status from the server.
                    ApiTraceLogger.LogException(e, BG, BK, 285);
                    return (404, Js + e.Message);
                }
            }


            /// <summary>
            /// *Post  Accept or decline one user follow request
            /// </summary>
            /// <param name="userId">The ID of the user to perform the action on.</param>
            /// <param name="requestAction">Whether to accept or decline the request.</param>
            public static async Task<(int, object)> FollowRequestActionAsync(string userId, bool requestAction)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(BinaryD(yy));
                    if (string.IsNullOrEmpty(GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(BinaryD(BL));

                    // requestAction picks the value sent under BN: true sends BV and false sends
                    // BO. The rest of the body matches GetManyUsersDataAsync apart from the action
                    // constant BM.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(xx, GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(xy, BM),
                        new KeyValuePair<string, string>(yx, userId),
                        new KeyValuePair<string, string>(BN, requestAction ? BV : BO),
                    });

                    using var response = await ApiResponseParser.Client.PostAsync(BriteRio_Endpoints_List + AccessToken, formContent);
                    var result = await response.Content.ReadAsStringAsync();

                    var respond = JsonConvert.DeserializeObject<FollowUserObject>(result);
                    // Success is judged by the Code field of FollowUserObject, not by Status as in
                    // the profile calls. Changing the response type means checking which field
                    // carries Success.
                    if (respond?.Code == Success)
                    {
                        if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(BinaryD(yy));
                        return (200, respond);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(result);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, result, BL);
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, BL, BT, 441);
                    return (404, Js + e.Message);
                }
            }

            /// <summary>
            /// *POST  Get general data for Logged in user (newsfeed)
            /// </summary>
            public static async Task<(int, object)> GetGeneralDataAsync(bool seen, bool onlineEnabled, string deviceId, string offset = "0", string fetch = "notifications,announcement,friend_requests,pro_users,promoted_pages,trending_hashtag,count_new_messages,group_chat_requests")
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(BinaryD(yy));
                    if (string.IsNullOrEmpty(GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(BinaryD(BX));

                    // Delegates to RequestsAsync.Common.GetGeneralDataAsync and moves fetch to the
                    // first argument. The default fetch is a comma-separated list of sections,
                    // passed on unchanged along with seen, onlineEnabled, deviceId and offset.
                    var (apiStatus, respond) = await RequestsAsync.Common.GetGeneralDataAsync(fetch, seen, onlineEnabled, deviceId, offset);
                    // Only a 200 from the delegate triggers the license recheck. Any other code
                    // and its payload are passed through untouched, so this method can return
                    // whatever statuses Common produces.
                    if (apiStatus == 200)
                    {
                        if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(BinaryD(yy));
                    }

                    return (apiStatus, respond);
                }
                catch (Exception e)
                {
                    // Exceptions thrown inside the Common call are caught here as well, so they
                    // surface as 404 tagged with BX.
                    ApiTraceLogger.LogException(e, BX, BW, 475);
                    return (404, Js + e.Message);
                }
            }

            /// <summary>
            /// *POST Get user data
            /// </summary>
            public static async Task<(int, object)> GetUserDataAsync(string userId, string fetch = "user_data,followers,following,liked_pages,joined_groups,family")
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(BinaryD(yy));
                    if (string.IsNullOrEmpty(GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(BinaryD(BY));

                    // Unlike the other user calls, the user id goes under Ca and the section list
                    // under BC. With the default fetch, for example, BC carries
                    // "user_data,followers,following,liked_pages,joined_groups,family".
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(xx, GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(xy, BZ),
                        new KeyValuePair<string, string>(BC, fetch),
                        new KeyValuePair<string, string>(Ca, userId)
                    });

                    using var response = await ApiResponseParser.Client.PostAsync(BriteRio_Endpoints_List + AccessToken, formContent);
                    var result = await response.Content.ReadAsStringAsync();

                    // GetProfileUserObject is the same response type used by
                    // GetManyUsersDataAsync; both check the Status field.
                    var respond = JsonConvert.DeserializeObject<GetProfileUserObject>(result);
                    if (respond?.Status == Success)
                    {
                        if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(BinaryD(yy));
                        return (200, respond);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(result);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, result, BY);
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, BY, ByRef, 555);
                    return (404, Js + e.Message);
                }
            }

            /// <summary>
            /// *GET Follow User
            /// </summary>
            /// <param name="userId">user's ID you want to follow</param>
            public static async Task<(int, object)> FollowUserAsync(string userId)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(BinaryD(yy));
                    if (string.IsNullOrEmpty(GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(BinaryD(Cb));

                    // Only three fields: token, the action constant Cc and the target user id
                    // under yx.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(xx, GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(xy, Cc),
                        new KeyValuePair<string, string>(yx, userId)
                    });

                    using var response = await ApiResponseParser.Client.PostAsync(BriteRio_Endpoints_List + AccessToken, formContent);
                    var result = await response.Content.ReadAsStringAsync();

                    var respond = JsonConvert.DeserializeObject<FollowUserObject>(result);
                    // Success is judged by Code, as in FollowRequestActionAsync, with the same
                    // FollowUserObject type.
                    if (respond?.Code == Success)
                    {
                        if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(BinaryD(yy));
                        return (200, respond);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(result);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, result, Cb);
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, Cb, Cd, 629);
                    return (404, Js + e.Message);
                }
            }

            /// <summary>
            /// *POST Block User
            /// </summary>
            /// <param name="userId">User id you want to lock</param>
            /// <param name="blockAction"> true if you want to block the user false otherwise.</param>
            public static async Task<(int, object)> BlockUserAsync(string userId, bool blockAction)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(BinaryD(yy));
                    if (string.IsNullOrEmpty(GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(BinaryD(Ce));

                    // bool.ToString() yields "True" or "False" with a capital first letter, so
                    // blockAction true is sent as bO=True. The server must accept that casing.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(xx, GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(xy, Cf),
                        new KeyValuePair<string, string>(yx, userId),
                        new KeyValuePair<string, string>(bO, blockAction.ToString()),
                    });

                    using var response = await ApiResponseParser.Client.PostAsync(BriteRio_Endpoints_List + AccessToken, formContent);
                    var result = await response.Content.ReadAsStringAsync();

                    var respond = JsonConvert.DeserializeObject<BlockUserObject>(result);
                    // BlockUserObject's Code field, not Status, decides success here.
                    if (respond?.Code == Success)
                    {
                        if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(BinaryD(yy));
                        return (200, respond);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(result);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, result, Ce);
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, Ce, Cg, 703);
                    return (404, Js + e.Message);
                }
            }


            /// <summary>
            /// *Post
            /// Update user settings
            /// </summary>
            /// <param name="userSettings"></param>
            public static async Task<(int, object)> UpdateUserDataAsync(Dictionary<string, string> userSettings)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(BinaryD(yy));
                    if (string.IsNullOrEmpty(GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(BinaryD(Ch));

                    // Adds the token straight into the caller's dictionary, which keeps that entry
                    // after the call. If the key xx is already present, for example when the same
                    // dictionary is passed twice, Add throws ArgumentException and the call
                    // returns 404 without sending anything.
                    userSettings.Add(xx, GetToken(LicenseKeys.AccessTokenKey));

                    // The form fields follow the dictionary's enumeration order, with the token
                    // appended by the Add above.
                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(userSettings);

                    using HttpResponseMessage response = await ApiResponseParser.Client.PostAsync(BriteRio_Endpoints_List + AccessToken, formContent);
                    string result = await response.Content.ReadAsStringAsync();

                    // Same short-circuit as SetBrowserAsync: these four statuses return 400 with
                    // the raw text before any parsing.
                    if (response.StatusCode is System.Net.HttpStatusCode.ServiceUnavailable or System.Net.HttpStatusCode.InternalServerError or System.Net.HttpStatusCode.Forbidden or System.Net.HttpStatusCode.BadGateway)
                        return (400, result);
                    
                    // Enumerable.Contains from System.Linq searches the submitted values, not the
                    // reply. If any value equals aB, error parsing and trace logging are skipped
                    // and the method returns 200 with whatever the server sent.
                    if (!userSettings.Values.Contains(aB))
                    {
                        var error = JsonConvert.DeserializeObject<ErrorObject>(result);
                        // Inside this branch the trace logger is called before the error text is
                        // tested, so the request and reply are logged even when the server
                        // reported no error.
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, result, Ch);
                        // Only a non-null error text produces 400. A reply that parses with no
                        // error text, or parses to null, falls through to 200.
                        if (error?.Errors?.ErrorText != null)
                            return (400, error);
                    }

                    // Returns the raw reply string rather than a typed object, unlike most methods
                    // here.
                    return (200, result);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, Ch, Ci, 764);
                    return (404, Js + e.Message);
                }
            }

            /// <summary>
            /// *Post  Update user avatar
            /// </summary>
            public static async Task<(int, object)> UpdateUserAvatarAsync(string filePath)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(BinaryD(yy));
                    if (string.IsNullOrEmpty(GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(BinaryD(Cj));

                    // A list rather than a form object, because the same pairs are passed to the
                    // upload call and later rebuilt into FormUrlEncodedContent for logging.
                    var keyValues = new List<KeyValuePair<string, string>>()
                    {
                        new KeyValuePair<string, string>(xx, GetToken(LicenseKeys.AccessTokenKey)), //required
                        new KeyValuePair<string, string>(xy, Ck),
                    };

                    // The key xx, the same key/value list, the constant Cl and the file path are
                    // passed together. The response is disposed by the using declaration.
                    using var response = await re.UploadAsync(xx, BriteRio_Endpoints_List + AccessToken, keyValues, Cl, filePath);
                    string result = await response.Content.ReadAsStringAsync();

                    // The same four statuses return the raw text as 400 before the
                    // UpdateUserAvatarAndCover parse.
                    if (response.StatusCode is System.Net.HttpStatusCode.ServiceUnavailable or System.Net.HttpStatusCode.InternalServerError or System.Net.HttpStatusCode.Forbidden or System.Net.HttpStatusCode.BadGateway)
                        return (400, result);

                    var respond = JsonConvert.DeserializeObject<UpdateUserAvatarAndCover>(result);
                    if (respond?.Status == Success)
                    {
                        if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(BinaryD(yy));
                        return (200, respond);
                    }

                    // The trace logger takes FormUrlEncodedContent, so the key/value pairs are
                    // rebuilt into one. The file from filePath is not part of what gets logged.
                    var content = new FormUrlEncodedContent(keyValues);

                    var error = JsonConvert.DeserializeObject<ErrorObject>(result);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(content, result, Cj);
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, Cj, Cm, 840);
                    return (404, Js + e.Message);
                }
            }

            /// <summary>
            /// *Post Update user cover
            /// </summary>
            public static async Task<(int, object)> UpdateUserCoverAsync(string filePath)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(BinaryD(yy));
                    if (string.IsNullOrEmpty(GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(BinaryD(Cn));

                    var keyValues = new List<KeyValuePair<string, string>>()
                    {
                        new KeyValuePair<string, string>(xx, GetToken(LicenseKeys.AccessTokenKey)) , //required
                        new KeyValuePair<string, string>(xy, Co),
                    };

                    // Identical to the avatar upload except for the action constant Co under xy;
                    // the same constant Cl is passed for both.
                    using var response = await re.UploadAsync(xx, BriteRio_Endpoints_List + AccessToken, keyValues, Cl, filePath);
                    string result = await response.Content.ReadAsStringAsync();

                    if (response.StatusCode is System.Net.HttpStatusCode.ServiceUnavailable or System.Net.HttpStatusCode.InternalServerError or System.Net.HttpStatusCode.Forbidden or System.Net.HttpStatusCode.BadGateway)
                        return (400, result);

                    var respond = JsonConvert.DeserializeObject<UpdateUserAvatarAndCover>(result);
                    if (respond?.Status == Success)
                    {
                        if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(BinaryD(yy));
                        return (200, respond);
                    }

                    // As in UpdateUserAvatarAsync, only the key/value pairs are rebuilt for the
                    // trace log.
                    var content = new FormUrlEncodedContent(keyValues);

                    var error = JsonConvert.DeserializeObject<ErrorObject>(result);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(content, result, Cn);
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, Cn, Cp, 916);
                    return (404, Js + e.Message);
                }
            }

            /// <summary>
            /// * POST Get blocked users
            /// </summary>
            public static async Task<(int, object)> GetBlockedUsersAsync()
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(BinaryD(yy));
                    if (string.IsNullOrEmpty(GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(BinaryD(Cq));

                    // The body holds only the token and the action constant Cr; no paging or
                    // filter fields are sent.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(xx, GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(xy, Cr)
                    });

                    using var response = await ApiResponseParser.Client.PostAsync(BriteRio_Endpoints_List + AccessToken, formContent);
                    var result = await response.Content.ReadAsStringAsync();

                    var respond = JsonConvert.DeserializeObject<BlockedUsersObject>(result);
                    if (respond?.Status == Success)
                    {
                        if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(BinaryD(yy));
                        return (200, respond);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(result);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, result, Cq);
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, Cq, Cs, 988);
                    return (404, Js + e.Message);
                }
            }

            /// <summary>
            /// *POST Get user suggestions
            /// </summary>
            /// <param name="contacts">
            /// A comma-sepreated string of contacts. For example: name1,name2,name3,name4.
            /// If you leave it blank, it will use the user's contact list based on the phone numbers imported in
            /// </param>
            public static async Task<(int, object)> GetUserSuggestionsAsync(string contacts = "")
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(BinaryD(yy));
                    if (string.IsNullOrEmpty(GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(BinaryD(Ct));

                    // The default empty contacts string is still sent, so the key Cv is present in
                    // every request from this method.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(xx, GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(xy, Cu),
                        new KeyValuePair<string, string>(Cv, contacts),
                    });

                    using var response = await ApiResponseParser.Client.PostAsync(BriteRio_Endpoints_List + AccessToken, formContent);
                    var result = await response.Content.ReadAsStringAsync();

                    var respond = JsonConvert.DeserializeObject<SuggestionsUserObject>(result);
                    if (respond?.Status == Success)
                    {
                        if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(BinaryD(yy));
                        return (200, respond);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(result);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, result, Ct);
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, Ct, Cw, 1068);
                    return (404, Js + e.Message);
                }
            }

            /// <summary>
            /// *POST
            /// Get liked pages, joined groups.
            /// </summary>
            /// <param name="userId">Profile ID</param>
            /// <param name="fetch">for example : `pages,groups,liked_pages`</param>
            public static async Task<(int, object)> GetCommunityAsync(string userId, string fetch = "pages,groups,liked_pages")
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(BinaryD(yy));
                    if (string.IsNullOrEmpty(GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(BinaryD(Cx));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(xx, GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(xy, Cz),
                        new KeyValuePair<string, string>(BC, fetch),
                        new KeyValuePair<string, string>(Ca, userId),
                    });

                    using var response = await ApiResponseParser.Client.PostAsync(BriteRio_Endpoints_List + AccessToken, formContent);
                    var result = await response.Content.ReadAsStringAsync();
                    // Only InternalServerError is handled before parsing here, and it returns the
                    // string from BinaryD(Da) instead of the raw body. The other three statuses
                    // handled elsewhere fall through to the ChooseUserObject parse.
                    if (response.StatusCode is System.Net.HttpStatusCode.InternalServerError)
                        return (400, BinaryD(Da));

                    var respond = JsonConvert.DeserializeObject<ChooseUserObject>(result);
                    if (respond?.Status == Success)
                    {
                        if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(BinaryD(yy));
                        return (200, respond);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(result);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, result, Cx);
                    return (400, error);
                }
                catch (Exception e)
                {
                    // The catch logs with Cx and Cf as its tag values, following the same pattern
                    // as the others.
                    ApiTraceLogger.LogException(e, Cx, Cf, 1139);
                    return (404, Js + e.Message);
                }
            }

            /// <summary>
            /// *POST Search users / pages / groups
            /// </summary>
            /// <param name="dict">
            /// $param search_query - required
            /// $param user_id - (optional) if you want to search for your followers or something
            /// $param filters - (optional) for example : `$filters = array(0 => 'users', 1 => 'pages', 2 => 'groups');`  By this, it will show the results that you selected `users or pages or groups` types otherwise it will show all results
            /// $param gender - (optional) for example : `$filters = array(0 => 'male')` || `array(0 => 'male' , 1 => 'female', 2 => 'both')`
            /// </param>
            public static async Task<(int, object)> SearchAsync(Dictionary<string, string> dict)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(BinaryD(yy));
                    if (string.IsNullOrEmpty(GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(BinaryD(Dc));

                    // Mutates the caller's dictionary just as UpdateUserDataAsync does, with the
                    // same ArgumentException and 404 if xx is already a key.
                    dict.Add(xx, GetToken(LicenseKeys.AccessTokenKey));

                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(dict);

                    using HttpResponseMessage response = await ApiResponseParser.Client.PostAsync(BriteRio_Endpoints_List + AccessToken, formContent);
                    string result = await response.Content.ReadAsStringAsync();

                    // Gateway and server statuses return the raw text as 400 before the
                    // SearchObject parse.
                    if (response.StatusCode is System.Net.HttpStatusCode.ServiceUnavailable or System.Net.HttpStatusCode.InternalServerError or System.Net.HttpStatusCode.Forbidden or System.Net.HttpStatusCode.BadGateway)
                        return (400, result);

                    var respond = JsonConvert.DeserializeObject<SearchObject>(result);
                    if (respond?.Status == Success)
                    {
                        if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(BinaryD(yy));
                        return (200, respond);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(result);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, result, Dc);
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, Dc, Dd, 1217);
                    return (404, Js + e.Message);
                }
            }

            /// <summary>
            /// POST Get user activities
            /// </summary>
            /// <param name="limit">how many activities you want to get, default is 25.</param>
            /// <param name="offset"> to get more activities from a custom time, default is 0.</param>
            public static async Task<(int, object)> GetActivitiesAsync(string limit = "25", string offset = "0")
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(BinaryD(yy));
                    // Da is also the value shown in GetCommunityAsync's 500 branch. Here it
                    // supplies the missing-token message and, below, the trace and log tag.
                    if (string.IsNullOrEmpty(GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(BinaryD(Da));

                    // limit and offset are strings sent under Cy and de as given, so the defaults
                    // send "25" and "0". No numeric validation happens here.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(xx, GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(xy, Db),
                        new KeyValuePair<string, string>(Cy, limit),
                        new KeyValuePair<string, string>(de, offset),
                    });

                    using var response = await ApiResponseParser.Client.PostAsync(BriteRio_Endpoints_List + AccessToken, formContent);
                    var result = await response.Content.ReadAsStringAsync();

                    var respond = JsonConvert.DeserializeObject<GetUserActivitiesObject>(result);
                    if (respond?.Status == Success)
                    {
                        if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(BinaryD(yy));
                        return (200, respond);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(result);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, result, Da);
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, Da, Df, 1278);
                    return (404, Js + e.Message);
                }
            }


            /// <summary>
            /// *POST Poke.
            /// We sometimes use poke method to notify other users or some times just to fetch notifications (such as when the user opens their notifications pages)
            /// </summary>
            public static async Task<(int, object)> FetchPokeAsync()
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(BinaryD(yy));
                    // The missing-token message uses Df, while the trace and exception log below
                    // use bq.
                    if (string.IsNullOrEmpty(GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(BinaryD(Df));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(xx, GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(xy, Dg),
                    });

                    using var response = await ApiResponseParser.Client.PostAsync(BriteRio_Endpoints_List + AccessToken, formContent);
                    var result = await response.Content.ReadAsStringAsync();

                    // FetchPokeObject's Status decides success; the body holds only the token and
                    // the action constant Dg.
                    var respond = JsonConvert.DeserializeObject<FetchPokeObject>(result);
                    if (respond?.Status == Success)
                    {
                        if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(BinaryD(yy));
                        return (200, respond);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(result);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, result, bq);
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, bq, Dh, 1339);
                    return (404, Js + e.Message);
                }
            }
        }
    }
}
