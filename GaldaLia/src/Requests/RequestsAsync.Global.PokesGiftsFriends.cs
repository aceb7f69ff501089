using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.User;
using InitializeGlobal = GaldaLia.InitializeWoWonder.ApiEndpoints;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Global
        {
            /// <summary>
            /// Posts request code 6 with the poke id. respondObject is the MessageObject on
            /// success, the ErrorObject on a server-reported failure, whatever RecallApiAsync
            /// yields on a non-200 status, or the exception message string when anything throws.
            /// Callers must therefore check respond before casting respondObject.
            /// </summary>
            public static async Task<(int respond, object respondObject)> RemovePokeAsync(string pokeId)
            {
                try
                {
                    // The guard's exception is caught by this method's own catch block, so a
                    // missing cookie never reaches the caller. It comes back as (Api_Status.Error,
                    // the localized "something went wrong" text) and no network call is made.
                    if (UserDetails.Cookie == null)
                        throw new Exception(AppTools.GetResources().GetText(Resource.String.Lbl_something_went_wrong));

                    // The access token is sent twice: once inside the form fields built by
                    // FormPostUtils and once appended to the endpoint URL on the next line.
                    var formContent = new FormUrlEncodedContent(new FormPostUtils(6, UserDetails.AccessToken, AppSettings.Lang, pokeId: pokeId).ApiPostArray());
                    var response = await ApiRequest.PostAsync(InitializeWoWonder.ApiEndpoints.Endpoint + UserDetails.AccessToken, formContent).ConfigureAwait(false);
                    // Only HTTP 200 bodies are parsed here. Any other status code, for example 401
                    // or 500, skips parsing entirely and goes to the default branch.
                    switch ((int)response.StatusCode)
                    {
                        case 200:
                            {
                                var stringRespond = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                                // If the body is not valid JSON, DeserializeObject throws and the
                                // catch block returns the parser's message. If the body parses to
                                // null, the null-conditional check below treats it as a failure.
                                var respondObject = JsonConvert.DeserializeObject<MessageObject>(stringRespond);
                                // Success is also reported inside the JSON, so a 200 response
                                // whose Status field holds any other value, such as 400, still
                                // takes the error path.
                                if (respondObject?.Status == 200)
                                    return (Api_Status.Ok, respondObject);
                                else
                                {
                                    // Every failing call in this class writes Current.ErrorObject,
                                    // so after several failures it holds whichever was parsed
                                    // last. The same object is also returned in the tuple.
                                    Current.ErrorObject = JsonConvert.DeserializeObject<ErrorObject>(stringRespond);
                                    // The first string names the method in the debug log and "6"
                                    // repeats the request code. Both have to be kept in step with
                                    // the FormPostUtils call above when either changes.
                                    await "RemovePokeAsync".API_DebugPost("6", formContent, stringRespond, DateTime.Now).ConfigureAwait(false);
                                    return (Api_Status.Error, Current.ErrorObject);
                                }
                            }
                        default:
                            // RecallApiAsync receives the raw status code and produces the whole
                            // tuple returned for non-200 responses. The body is never read in that
                            // case.
                            return await "RemovePokeAsync".RecallApiAsync((int)response.StatusCode, Api_Status.Error).ConfigureAwait(false);
                    }
                }
                catch (Exception e)
                {
                    // This catches everything in the try block: the cookie guard, network failures
                    // from PostAsync and JSON parse errors. As a result the returned task itself
                    // does not fault.
                    Methods.DisplayReportResultTrack(e);
                    return (Api_Status.Error, e.Message);
                }
            }
            
            /// <summary>
            /// Posts request code 1 for the given user id and returns the same tuple shape as
            /// RemovePokeAsync: Ok with a MessageObject, or Error with an ErrorObject or a message
            /// string.
            /// </summary>
            public static async Task<(int respond, object respondObject)> CreatePokeAsync(string userId)
            {
                try
                {
                    // As in the other methods, this throw is caught below and returned as an error
                    // tuple. A signed-out state therefore reaches the caller only through the
                    // respond code.
                    if (UserDetails.Cookie == null)
                        throw new Exception(AppTools.GetResources().GetText(Resource.String.Lbl_something_went_wrong));

                    // userId goes in by named argument, and FormPostUtils decides which form field
                    // it becomes. Among the calls that send only a userId, the request code, here
                    // 1, is the only difference.
                    var formContent = new FormUrlEncodedContent(new FormPostUtils(1, UserDetails.AccessToken, AppSettings.Lang, userId: userId).ApiPostArray());
                    var response = await ApiRequest.PostAsync(InitializeWoWonder.ApiEndpoints.Endpoint + UserDetails.AccessToken, formContent).ConfigureAwait(false);
                    switch ((int)response.StatusCode)
                    {
                        case 200:
                            {
                                var stringRespond = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                                var respondObject = JsonConvert.DeserializeObject<MessageObject>(stringRespond);
                                // A parsed MessageObject with Status 200 is the only path to
                                // Api_Status.Ok. A null object or any other Status drops into the
                                // else block.
                                if (respondObject?.Status == 200)
                                    return (Api_Status.Ok, respondObject);
                                else
                                {
                                    Current.ErrorObject = JsonConvert.DeserializeObject<ErrorObject>(stringRespond);
                                    // Debug code "1" mirrors the request code passed to
                                    // FormPostUtils above, so the log entry can be matched to the
                                    // request that produced it.
                                    await "CreatePokeAsync".API_DebugPost("1", formContent, stringRespond, DateTime.Now).ConfigureAwait(false);
                                    return (Api_Status.Error, Current.ErrorObject);
                                }
                            }
                        default:
                            // The method name is passed as the tag for RecallApiAsync, together
                            // with the HTTP status and the fallback Api_Status.Error.
                            return await "CreatePokeAsync".RecallApiAsync((int)response.StatusCode, Api_Status.Error).ConfigureAwait(false);
                    }
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (Api_Status.Error, e.Message);
                }
            }

            /// <summary>
            /// Sends gift idGift to userId under request code 8. Both ids travel in one form body
            /// through named FormPostUtils arguments.
            /// </summary>
            public static async Task<(int respond, object respondObject)> SendGiftAsync(string userId, string idGift)
            {
                try
                {
                    if (UserDetails.Cookie == null)
                        throw new Exception(AppTools.GetResources().GetText(Resource.String.Lbl_something_went_wrong));

                    // idGift is named before userId here. Named arguments bind by name, not
                    // position, so the order in which they are written does not change the
                    // request.
                    var formContent = new FormUrlEncodedContent(new FormPostUtils(8, UserDetails.AccessToken, AppSettings.Lang, idGift: idGift, userId: userId).ApiPostArray());
                    var response = await ApiRequest.PostAsync(InitializeWoWonder.ApiEndpoints.Endpoint + UserDetails.AccessToken, formContent).ConfigureAwait(false);
                    switch ((int)response.StatusCode)
                    {
                        case 200:
                            {
                                var stringRespond = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                                var respondObject = JsonConvert.DeserializeObject<MessageObject>(stringRespond);
                                // Success requires both HTTP 200 and a parsed Status of 200.
                                // Either one alone is not enough.
                                if (respondObject?.Status == 200)
                                    return (Api_Status.Ok, respondObject);
                                else
                                {
                                    Current.ErrorObject = JsonConvert.DeserializeObject<ErrorObject>(stringRespond);
                                    // Debug code "8" matches the request code above.
                                    await "SendGiftAsync".API_DebugPost("8", formContent, stringRespond, DateTime.Now).ConfigureAwait(false);
                                    return (Api_Status.Error, Current.ErrorObject);
                                }
                            }
                        default:
                            return await "SendGiftAsync".RecallApiAsync((int)response.StatusCode, Api_Status.Error).ConfigureAwait(false);
                    }
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (Api_Status.Error, e.Message);
                }
            }
            
            /// <summary>
            /// Loads a page of gifts. limit and offset are strings, defaulting to "50" and "0", and
            /// are placed in the form without conversion.
            /// </summary>
            public static async Task<(int respond, object respondObject)> FetchGiftAsync(string limit = "50", string offset = "0")
            {
                try
                {
                    if (UserDetails.Cookie == null)
                        throw new Exception(AppTools.GetResources().GetText(Resource.String.Lbl_something_went_wrong));

                    // type is "more" only for a continuation page. Offset "0" gives "", an empty
                    // or null offset gives "", and offset "50" gives "more". Changing the
                    // first-page value from "0" would change which requests carry "more".
                    var type = (offset != "0" && !string.IsNullOrEmpty(offset)) ? "more" : "";

                    // The type computed above is sent together with offset and limit, so a first
                    // page and a later page differ in the type field as well as the offset.
                    var formContent = new FormUrlEncodedContent(new FormPostUtils(6, UserDetails.AccessToken, AppSettings.Lang, type: type, offset: offset, limit:limit).ApiPostArray());
                    // This await has no ConfigureAwait(false), so the code after it resumes on the
                    // captured synchronization context, if there is one.
                    var response = await ApiRequest.PostAsync(InitializeWoWonder.ApiEndpoints.Endpoint + UserDetails.AccessToken, formContent);
                    switch ((int)response.StatusCode)
                    {
                        case 200:
                            {
                                var stringRespond = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                                var respondObject = JsonConvert.DeserializeObject<MessageObject>(stringRespond);
                                // Success is judged by the parsed Status field, not by whether any
                                // gift entries came back.
                                if (respondObject?.Status == 200)
                                    return (Api_Status.Ok, respondObject);
                                else
                                {
                                    Current.ErrorObject = JsonConvert.DeserializeObject<ErrorObject>(stringRespond);
                                    // Failures are logged under "FetchGiftAsync" with code "6",
                                    // the same code passed to FormPostUtils above.
                                    await "FetchGiftAsync".API_DebugPost("6", formContent, stringRespond, DateTime.Now).ConfigureAwait(false);
                                    return (Api_Status.Error, Current.ErrorObject);
                                }
                            }
                        default:
                            return await "FetchGiftAsync".RecallApiAsync((int)response.StatusCode, Api_Status.Error).ConfigureAwait(false);
                    }
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (Api_Status.Error, e.Message);
                }
            }

            /// <summary>
            /// Adds userId to the family with the given type through a separate pipeline: a license
            /// check, a stored token, ApiResponseParser's client and ApiTraceLogger. It returns the
            /// literal numbers 200, 400 or 404 instead of Api_Status values.
            /// </summary>
            public static async Task<(int respond, object respondObject)> AddToFamilyAsync(string userId, string type)
            {
                try
                {
                    // If ApiTraceLogger.LicenseState.IsValid is false, the method throws before
                    // building any request, and the catch below turns that into (404, message).
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(AppTools.GetResources().GetText(Resource.String.Lbl_something_went_wrong));

                    // The request also needs a non-empty stored setting under
                    // LicenseKeys.AccessTokenKey. A null or "" setting aborts the same way,
                    // through the catch block.
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(AppTools.GetResources().GetText(Resource.String.Lbl_something_went_wrong));

                    // The token inside the form comes from
                    // ApiUtilities.GetToken(LicenseKeys.AccessTokenKey), while the URL on the next
                    // line appends Current.AccessToken. Both have to hold a value for each place
                    // to carry a token.
                    var formContent = new FormUrlEncodedContent(new FormPostUtils(19, InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey), AppSettings.Lang, type: type, userId: userId).ApiPostArray());
                    // The post is passed as a lambda, so ExecuteWithRetry decides when and how
                    // often it is started, with 4 as its second argument. Every start reuses the
                    // same formContent instance.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.Endpoint + Current.AccessToken, formContent), 4);
                    // The HTTP status code is never examined here. Whatever body comes back is
                    // parsed and judged only by its JSON Status field.
                    var stringRespond = await response.Content.ReadAsStringAsync();
                    var respondObject = JsonConvert.DeserializeObject<MessageObject>(stringRespond);
                    // The literal 200 is returned with the parsed MessageObject. Callers that
                    // switch on Api_Status constants see this raw number instead.
                    if (respondObject?.Status == 200)
                        return (200, respondObject);

                    // Any other Status, including a body that parses to null, yields (400,
                    // ErrorObject). This path does not write Current.ErrorObject.
                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(stringRespond);
                    // The form content and raw body are handed to ApiTraceLogger under the method
                    // name before the error tuple is returned.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, stringRespond, "AddToFamilyAsync");
                    return (400, errorObject);
                }
                catch (Exception e)
                {
                    // Exceptions go to ApiTraceLogger.LogException rather than
                    // Methods.DisplayReportResultTrack, and the result code is 404 with the
                    // exception message.
                    ApiTraceLogger.LogException(e);
                    return (404, e.Message);
                }
            }

            /// <summary>
            /// Fetches a user's followers and/or following under request code 20. fetch defaults to
            /// "followers,following" and limit to "35".
            /// </summary>
            public static async Task<(int respond, object respondObject)> GetFriendsAsync(string userId, string fetch = "followers,following", string limit = "35", string followingOffset = "0", string followersOffset = "0")
            {
                try
                {
                    if (UserDetails.Cookie == null)
                        throw new Exception(AppTools.GetResources().GetText(Resource.String.Lbl_something_went_wrong));

                    // The two lists page independently: followingOffset travels as the offset
                    // field and followersOffset as followers_offset. To load more followers after
                    // a first page of 35, a caller passes followingOffset "0" and followersOffset
                    // "35".
                    var formContent = new FormUrlEncodedContent(new FormPostUtils(20, UserDetails.AccessToken, AppSettings.Lang, fetch: fetch, limit: limit, userId: userId, offset: followingOffset, followers_offset: followersOffset).ApiPostArray());
                    var response = await ApiRequest.PostAsync(InitializeWoWonder.ApiEndpoints.Endpoint + UserDetails.AccessToken, formContent).ConfigureAwait(false);
                    switch ((int)response.StatusCode)
                    {
                        case 200:
                        {
                            var stringRespond = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                            var respondObject = JsonConvert.DeserializeObject<MessageObject>(stringRespond);
                            // When Status is not 200, control falls out of this if into the error
                            // handling below rather than into an else block. The outcome is the
                            // same as in the other methods.
                            if (respondObject?.Status == 200)
                            {
                                return (Api_Status.Ok, respondObject);
                            }

                            Current.ErrorObject = JsonConvert.DeserializeObject<ErrorObject>(stringRespond);
                            // Debug code "20" matches the request code used to build the form.
                            await "GetFriendsAsync".API_DebugPost("20", formContent, stringRespond, DateTime.Now).ConfigureAwait(false);
                            return (Api_Status.Error, Current.ErrorObject);
                        }
                        default:
                            return await "GetFriendsAsync".RecallApiAsync((int)response.StatusCode, Api_Status.Error).ConfigureAwait(false);
                    }
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (Api_Status.Error, e.Message);
                }
            }

            /// <summary>
            /// Uses an HTTP GET with every parameter in the query string instead of a posted form.
            /// </summary>
            public static async Task<(int respond, object respondObject)> GetUsersFriendsAsync(string userId, string userProfileId, string offset = "")
            {
                try
                {
                    if (UserDetails.Cookie == null)
                        throw new Exception(AppTools.GetResources().GetText(Resource.String.Lbl_something_went_wrong));

                    // The URL is concatenated verbatim. With token T, offset "10", profile id "5"
                    // and userId "7" it ends in
                    // friends/followers?access_token=T&offset=10&user_profile_id=5&userId=7. The
                    // default empty offset still emits "offset=" with no value.
                    string method = InitializeWoWonder.ApiEndpoints.Endpoint + "friends/followers?access_token=" + UserDetails.AccessToken+ "&offset="+ offset + "&user_profile_id="+ userProfileId +"&userId=" + userId;
                    // As in FetchGiftAsync, this await has no ConfigureAwait(false), so the rest
                    // of the method resumes on the captured context, if there is one.
                    HttpResponseMessage response = await ApiRequest.GetAsync(method);
                    switch ((int)response.StatusCode)
                    {
                        case 200:
                            {
                                var stringRespond = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                                var respondObject = JsonConvert.DeserializeObject<MessageObject>(stringRespond);
                                if (respondObject?.Status == 200)
                                    return (Api_Status.Ok, respondObject);
                                else
                                {
                                    // A failed body is stored and returned without an
                                    // API_DebugPost call, so failures of this request produce no
                                    // debug log entry here.
                                    Current.ErrorObject = JsonConvert.DeserializeObject<ErrorObject>(stringRespond);
                                    return (Api_Status.Error, Current.ErrorObject);
                                }
                            }
                        default:
                            return await "GetUsersFriendsAsync".RecallApiAsync((int)response.StatusCode, Api_Status.Error).ConfigureAwait(false);
                    }
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (Api_Status.Error, e.Message);
                }
            }

            /// <summary>
            /// Searches with AppSettings.LastCommonKey as the search key under request code 3 and
            /// returns a FetchAllCommonThings page.
            /// </summary>
            public static async Task<(int respond, object respondObject)> FetchCommonThingsAsync(string limit, string offset)
            {
                try
                {
                    if (UserDetails.Cookie == null)
                        throw new Exception(AppTools.GetResources().GetText(Resource.String.Lbl_something_went_wrong));

                    // ApiPostArray's result is kept as RequestParams here rather than wrapped in
                    // FormUrlEncodedContent, so more fields can be added with Set before posting.
                    RequestParams formContent = new FormPostUtils(3, UserDetails.AccessToken, AppSettings.Lang, offset: offset, searchKey: AppSettings.LastCommonKey).ApiPostArray();
                    // limit is added after construction because it is not passed to FormPostUtils.
                    // offset and the search key are passed there.
                    formContent.Set("limit", limit);

                    var response = await ApiRequest.PostAsync(InitializeWoWonder.ApiEndpoints.Endpoint + UserDetails.AccessToken, formContent).ConfigureAwait(false);
                    switch ((int)response.StatusCode)
                    {
                        case 200:
                            {
                                var stringRespond = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                                FetchAllCommonThings respondObject = JsonConvert.DeserializeObject<FetchAllCommonThings>(stringRespond);
                                // Success depends on Things being present, not on a Status field.
                                // An empty Things list still counts as success, while a missing
                                // Things array falls through to the error path.
                                if (respondObject?.Things != null)
                                {
                                    return (Api_Status.Ok, respondObject);
                                }
                                else
                                {
                                    Current.ErrorObject = JsonConvert.DeserializeObject<ErrorObject>(stringRespond);
                                    // The RequestParams object itself is what gets logged,
                                    // together with the raw response.
                                    await "FetchCommonThingsAsync".API_DebugPost("3", formContent, stringRespond, DateTime.Now).ConfigureAwait(false);
                                    return (Api_Status.Error, Current.ErrorObject);
                                }
                            }
                        default:
                            return await "FetchCommonThingsAsync".RecallApiAsync((int)response.StatusCode, Api_Status.Error).ConfigureAwait(false);
                    }
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (Api_Status.Error, e.Message);
                }
            }

            /// <summary>
            /// Sends the given pro type under request code 29. type reaches FormPostUtils through
            /// its pro_type argument.
            /// </summary>
            public static async Task<(int respond, object respondObject)> SetProAsync(string type)
            {
                try
                {
                    if (UserDetails.Cookie == null)
                        throw new Exception(AppTools.GetResources().GetText(Resource.String.Lbl_something_went_wrong));

                    var formContent = new FormUrlEncodedContent(new FormPostUtils(29, UserDetails.AccessToken, AppSettings.Lang, pro_type: type).ApiPostArray());
                    var response = await ApiRequest.PostAsync(InitializeWoWonder.ApiEndpoints.Endpoint + UserDetails.AccessToken, formContent).ConfigureAwait(false);
                    switch ((int)response.StatusCode)
                    {
                        case 200:
                            {
                                var stringRespond = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                                var respondObject = JsonConvert.DeserializeObject<MessageObject>(stringRespond);
                                // Only Status 200 in the parsed body is reported as Ok. Any other
                                // Status is stored, logged with code "29" and returned as an
                                // error.
                                if (respondObject?.Status == 200)
                                    return (Api_Status.Ok, respondObject);
                                else
                                {
                                    Current.ErrorObject = JsonConvert.DeserializeObject<ErrorObject>(stringRespond);
                                    await "SetProAsync".API_DebugPost("29", formContent, stringRespond, DateTime.Now).ConfigureAwait(false);
                                    return (Api_Status.Error, Current.ErrorObject);
                                }
                            }
                        default:
                            return await "SetProAsync".RecallApiAsync((int)response.StatusCode, Api_Status.Error).ConfigureAwait(false);
                    }
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (Api_Status.Error, e.Message);
                }
            }

            /// <summary>
            /// First overload, used when one string or no argument is given. It sends request code
            /// 24 and, when a phone number is supplied, the stored two-factor verification type.
            /// </summary>
            public static async Task<(int respond, object respondObject)> UpdateTwoFactorAsync(string phoneNumber = "")
            {
                try
                {
                    if (UserDetails.Cookie == null)
                        throw new Exception(AppTools.GetResources().GetText(Resource.String.Lbl_something_went_wrong));

                    // The fourth positional argument depends on phoneNumber: "" when it is null or
                    // empty, otherwise UserDetails.TwoFactorVerificationType. So phoneNumber ""
                    // sends "" for both values, and phoneNumber "12345" sends the stored type
                    // together with that number.
                    var formContent = new FormUrlEncodedContent(new FormPostUtils(24, UserDetails.AccessToken, AppSettings.Lang,!string.IsNullOrEmpty(phoneNumber) ? UserDetails.TwoFactorVerificationType : "", phone__number: phoneNumber).ApiPostArray());
                    var response = await ApiRequest.PostAsync(InitializeWoWonder.ApiEndpoints.Endpoint + UserDetails.AccessToken, formContent).ConfigureAwait(false);
                    switch ((int)response.StatusCode)
                    {
                        case 200:
                            {
                                var stringRespond = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                                var respondObject = JsonConvert.DeserializeObject<MessageObject>(stringRespond);

                                // A parsed Status of 200 returns at once. Other statuses are
                                // checked against one known message before being treated as
                                // failures.
                                if (respondObject?.Status == 200)
                                {
                                    return (Api_Status.Ok, respondObject);
                                }

                                // A response carrying exactly this message text is also reported
                                // as Api_Status.Ok. Any change in the server's wording, even
                                // punctuation, makes it fall through to the error branch below.
                                if (respondObject?.Message == "The SMS service is at the moment deactivated, we still store the activation requests hence, you will be activated as soon as we proceed and activate the service. Please try again later. We apologize for the inconvenience.")
                                {
                                    return (Api_Status.Ok, respondObject);
                                }

                                Current.ErrorObject = JsonConvert.DeserializeObject<ErrorObject>(stringRespond);
                                // The log tag is "UpdateTwoFactorAsync2" rather than the method
                                // name, which keeps this overload's entries apart from the
                                // two-argument overload in the logs.
                                await "UpdateTwoFactorAsync2".API_DebugPost("24", formContent, stringRespond, DateTime.Now).ConfigureAwait(false);
                                return (Api_Status.Error, Current.ErrorObject);
                            }
                        default:
                            return await "UpdateTwoFactorAsync2".RecallApiAsync((int)response.StatusCode, Api_Status.Error).ConfigureAwait(false);
                    }
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (Api_Status.Error, e.Message);
                }
            }

            /// <summary>
            /// Second overload, chosen when two strings are passed. It submits a code of the given
            /// type under request code 94.
            /// </summary>
            public static async Task<(int respond, object respondObject)> UpdateTwoFactorAsync(string type, string code)
            {
                try
                {
                    if (UserDetails.Cookie == null)
                        throw new Exception(AppTools.GetResources().GetText(Resource.String.Lbl_something_went_wrong));

                    // code and type are passed by name, so FormPostUtils places them in their own
                    // fields regardless of their order in this call.
                    var formContent = new FormUrlEncodedContent(new FormPostUtils(94, UserDetails.AccessToken, AppSettings.Lang, code: code, type: type).ApiPostArray());
                    var response = await ApiRequest.PostAsync(InitializeWoWonder.ApiEndpoints.Endpoint + UserDetails.AccessToken, formContent).ConfigureAwait(false);
                    switch ((int)response.StatusCode)
                    {
                        case 200:
                            {
                                var stringRespond = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                                var respondObject = JsonConvert.DeserializeObject<MessageObject>(stringRespond);
                                if (respondObject?.Status == 200)
                                    return (Api_Status.Ok, respondObject);
                                else
                                {
                                    Current.ErrorObject = JsonConvert.DeserializeObject<ErrorObject>(stringRespond);
                                    // The "UpdateTwoFactorAsync3" tag separates this overload's
                                    // failures from those logged as "UpdateTwoFactorAsync2".
                                    await "UpdateTwoFactorAsync3".API_DebugPost("94", formContent, stringRespond, DateTime.Now).ConfigureAwait(false);
                                    return (Api_Status.Error, Current.ErrorObject);
                                }
                            }
                        default:
                            return await "UpdateTwoFactorAsync3".RecallApiAsync((int)response.StatusCode, Api_Status.Error).ConfigureAwait(false);
                    }
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (Api_Status.Error, e.Message);
                }
            }

            /// <summary>
            /// Lists the signed-in account's sessions and returns the parsed MessageObject on
            /// success.
            /// </summary>
            public static async Task<(int respond, object respondObject)> GetSessionsAsync()
            {
                try
                {
                    if (UserDetails.Cookie == null)
                        throw new Exception(AppTools.GetResources().GetText(Resource.String.Lbl_something_went_wrong));

                    // The parameterless FormPostUtils constructor is used with GetSessionsArray,
                    // and only the access token is passed. No request code or language argument
                    // appears in this call.
                    var formContent = new FormUrlEncodedContent(new FormPostUtils().GetSessionsArray(UserDetails.AccessToken));
                    // The post goes to InitializeGlobal.BackupZalnoriaAi, through the ApiEndpoints
                    // alias declared among the usings, with the token appended. It does not go to
                    // Endpoint.
                    var response = await ApiRequest.PostAsync(InitializeGlobal.BackupZalnoriaAi + UserDetails.AccessToken, formContent).ConfigureAwait(false);
                    switch ((int)response.StatusCode)
                    {
                        case 200:
                            {
                                var stringRespond = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                                var respondObject = JsonConvert.DeserializeObject<MessageObject>(stringRespond);
                                if (respondObject?.Status == 200)
                                    return (Api_Status.Ok, respondObject);
                                else
                                {
                                    Current.ErrorObject = JsonConvert.DeserializeObject<ErrorObject>(stringRespond);
                                    // Debug code "0" is used because no numeric request code is
                                    // passed for this call.
                                    await "GetSessionsAsync".API_DebugPost("0", formContent, stringRespond, DateTime.Now).ConfigureAwait(false);
                                    return (Api_Status.Error, Current.ErrorObject);
                                }
                            }
                        default:
                            return await "GetSessionsAsync".RecallApiAsync((int)response.StatusCode, Api_Status.Error).ConfigureAwait(false);
                    }
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (Api_Status.Error, e.Message);
                }
            }
            
            /// <summary>
            /// Deletes the session with the given id, using the same address and response handling
            /// as GetSessionsAsync.
            /// </summary>
            public static async Task<(int respond, object respondObject)> DeleteSessionsAsync(string id)
            {
                try
                {
                    if (UserDetails.Cookie == null)
                        throw new Exception(AppTools.GetResources().GetText(Resource.String.Lbl_something_went_wrong));

                    // DeleteSessionsArray takes the token and the session id. id is not checked in
                    // this method before the form is built.
                    var formContent = new FormUrlEncodedContent(new FormPostUtils().DeleteSessionsArray(UserDetails.AccessToken, id));
                    var response = await ApiRequest.PostAsync(InitializeGlobal.BackupZalnoriaAi + UserDetails.AccessToken, formContent).ConfigureAwait(false);
                    switch ((int)response.StatusCode)
                    {
                        case 200:
                        {
                            var stringRespond = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                            var respondObject = JsonConvert.DeserializeObject<MessageObject>(stringRespond);
                            if (respondObject?.Status == 200)
                                return (Api_Status.Ok, respondObject);
                            else
                            {
                                Current.ErrorObject = JsonConvert.DeserializeObject<ErrorObject>(stringRespond);
                                // Failures are logged under the method name with code "0", like
                                // GetSessionsAsync.
                                await "DeleteSessionsAsync".API_DebugPost("0", formContent, stringRespond, DateTime.Now).ConfigureAwait(false);
                                return (Api_Status.Error, Current.ErrorObject);
                            }
                        }
                        default:
                            return await "DeleteSessionsAsync".RecallApiAsync((int)response.StatusCode, Api_Status.Error).ConfigureAwait(false);
                    }
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (Api_Status.Error, e.Message);
                }
            }

            /// <summary>
            /// Tops up the wallet under request code 13 for userId and amount.
            /// </summary>
            public static async Task<(int respond, object respondObject)> TopUpWalletAsync(string userId, string amount)
            {
                try
                {
                    if (UserDetails.Cookie == null)
                        throw new Exception(AppTools.GetResources().GetText(Resource.String.Lbl_something_went_wrong));

                    // This call uses FormPostUtils' user_id argument rather than userId. amount is
                    // a string passed through unchanged, and no numeric check happens in this
                    // method.
                    var formContent = new FormUrlEncodedContent(new FormPostUtils(13, UserDetails.AccessToken, AppSettings.Lang, user_id: userId, amount: amount).ApiPostArray());
                    var response = await ApiRequest.PostAsync(InitializeWoWonder.ApiEndpoints.Endpoint + UserDetails.AccessToken, formContent).ConfigureAwait(false);
                    switch ((int)response.StatusCode)
                    {
                        case 200:
                            {
                                var stringRespond = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                                var respondObject = JsonConvert.DeserializeObject<MessageObject>(stringRespond);
                                if (respondObject?.Status == 200)
                                    return (Api_Status.Ok, respondObject);
                                else
                                {
                                    Current.ErrorObject = JsonConvert.DeserializeObject<ErrorObject>(stringRespond);
                                    // Debug code "13" matches the request code passed above.
                                    await "TopUpWalletAsync".API_DebugPost("13", formContent, stringRespond, DateTime.Now).ConfigureAwait(false);
                                    return (Api_Status.Error, Current.ErrorObject);
                                }
                            }
                        default:
                            return await "TopUpWalletAsync".RecallApiAsync((int)response.StatusCode, Api_Status.Error).ConfigureAwait(false);
                    }
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (Api_Status.Error, e.Message);
                }
            }

            /// <summary>
            /// Transfers amount to userId under request code 12. Apart from the code and log tag,
            /// this follows the same steps as TopUpWalletAsync.
            /// </summary>
            public static async Task<(int respond, object respondObject)> SendMoneyWalletAsync(string userId, string amount)
            {
                try
                {
                    if (UserDetails.Cookie == null)
                        throw new Exception(AppTools.GetResources().GetText(Resource.String.Lbl_something_went_wrong));

                    // As in TopUpWalletAsync, the recipient goes through user_id and the amount
                    // string is not parsed or validated here.
                    var formContent = new FormUrlEncodedContent(new FormPostUtils(12, UserDetails.AccessToken, AppSettings.Lang, user_id: userId, amount: amount).ApiPostArray());
                    var response = await ApiRequest.PostAsync(InitializeWoWonder.ApiEndpoints.Endpoint + UserDetails.AccessToken, formContent).ConfigureAwait(false);
                    switch ((int)response.StatusCode)
                    {
                        case 200:
                            {
                                var stringRespond = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                                var respondObject = JsonConvert.DeserializeObject<MessageObject>(stringRespond);
                                if (respondObject?.Status == 200)
                                    return (Api_Status.Ok, respondObject);
                                else
                                {
                                    Current.ErrorObject = JsonConvert.DeserializeObject<ErrorObject>(stringRespond);
                                    await "SendMoneyWalletAsync".API_DebugPost("12", formContent, stringRespond, DateTime.Now).ConfigureAwait(false);
                                    return (Api_Status.Error, Current.ErrorObject);
                                }
                            }
                        default:
                            return await "SendMoneyWalletAsync".RecallApiAsync((int)response.StatusCode, Api_Status.Error).ConfigureAwait(false);
                    }
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (Api_Status.Error, e.Message);
                }
            }

            /// <summary>
            /// Sends dataInfo under request code 34 through FormPostUtils' data argument.
            /// </summary>
            public static async Task<(int respond, object respondObject)> DownloadInfoAsync(string dataInfo)
            {
                try
                {
                    if (UserDetails.Cookie == null)
                        throw new Exception(AppTools.GetResources().GetText(Resource.String.Lbl_something_went_wrong));

                    var formContent = new FormUrlEncodedContent(new FormPostUtils(34, UserDetails.AccessToken, AppSettings.Lang, data: dataInfo).ApiPostArray());
                    var response = await ApiRequest.PostAsync(InitializeWoWonder.ApiEndpoints.Endpoint + UserDetails.AccessToken, formContent).ConfigureAwait(false);
                    switch ((int)response.StatusCode)
                    {
                        case 200:
                            {
                                var stringRespond = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                                var respondObject = JsonConvert.DeserializeObject<MessageObject>(stringRespond);
                                // Success requires a parsed Status of 200. Any other value is
                                // stored in Current.ErrorObject and logged with code "34".
                                if (respondObject?.Status == 200)
                                    return (Api_Status.Ok, respondObject);
                                else
                                {
                                    Current.ErrorObject = JsonConvert.DeserializeObject<ErrorObject>(stringRespond);
                                    await "DownloadInfoAsync".API_DebugPost("34", formContent, stringRespond, DateTime.Now).ConfigureAwait(false);
                                    return (Api_Status.Error, Current.ErrorObject);
                                }
                            }
                        default:
                            return await "DownloadInfoAsync".RecallApiAsync((int)response.StatusCode, Api_Status.Error).ConfigureAwait(false);
                    }
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (Api_Status.Error, e.Message);
                }
            }

            /// <summary>
            /// Sends request code 33 with nothing beyond the access token and language.
            /// </summary>
            public static async Task<(int respond, object respondObject)> InvitationAsync()
            {
                try
                {
                    if (UserDetails.Cookie == null)
                        throw new Exception(AppTools.GetResources().GetText(Resource.String.Lbl_something_went_wrong));

                    // No extra named arguments are given, so the form holds only what the
                    // FormPostUtils constructor itself produces.
                    var formContent = new FormUrlEncodedContent(new FormPostUtils(33, UserDetails.AccessToken, AppSettings.Lang).ApiPostArray());
                    var response = await ApiRequest.PostAsync(InitializeWoWonder.ApiEndpoints.Endpoint + UserDetails.AccessToken, formContent).ConfigureAwait(false);
                    switch ((int)response.StatusCode)
                    {
                        case 200:
                            {
                                var stringRespond = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                                var respondObject = JsonConvert.DeserializeObject<MessageObject>(stringRespond);
                                if (respondObject?.Status == 200)
                                    return (Api_Status.Ok, respondObject);
                                else
                                {
                                    Current.ErrorObject = JsonConvert.DeserializeObject<ErrorObject>(stringRespond);
                                    await "InvitationAsync".API_DebugPost("33", formContent, stringRespond, DateTime.Now).ConfigureAwait(false);
                                    return (Api_Status.Error, Current.ErrorObject);
                                }
                            }
                        default:
                            return await "InvitationAsync".RecallApiAsync((int)response.StatusCode, Api_Status.Error).ConfigureAwait(false);
                    }
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (Api_Status.Error, e.Message);
                }
            }

            /// <summary>
            /// Loads a page of the user's own activities. limit defaults to "25" and offset to "0".
            /// </summary>
            public static async Task<(int respond, object respondObject)> GetMyActivitiesAsync(string limit = "25" , string offset = "0")
            {
                try
                {
                    if (UserDetails.Cookie == null)
                        throw new Exception(AppTools.GetResources().GetText(Resource.String.Lbl_something_went_wrong));

                    // One offset value fills three fields: offset, after_post_id and
                    // before_post_id all receive it. Offset "0" sends "0" three times, and offset
                    // "812" sends "812" three times.
                    var formContent = new FormUrlEncodedContent(new FormPostUtils(42, UserDetails.AccessToken, AppSettings.Lang , offset: offset, limit: limit , after_post_id: offset, before_post_id: offset).ApiPostArray());
                    var response = await ApiRequest.PostAsync(InitializeWoWonder.ApiEndpoints.Endpoint + UserDetails.AccessToken, formContent).ConfigureAwait(false);
                    switch ((int)response.StatusCode)
                    {
                        case 200:
                            {
                                var stringRespond = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                                // The body is parsed as PostsActivitiesFetch rather than
                                // MessageObject.
                                var respondObject = JsonConvert.DeserializeObject<PostsActivitiesFetch>(stringRespond);
                                // Success depends on Posts being present, so an empty Posts list
                                // is still returned as Ok.
                                if (respondObject?.Posts != null)
                                    return (Api_Status.Ok, respondObject);
                                else
                                {
                                    Current.ErrorObject = JsonConvert.DeserializeObject<ErrorObject>(stringRespond);
                                    await "GetMyActivitiesAsync".API_DebugPost("42", formContent, stringRespond, DateTime.Now).ConfigureAwait(false);
                                    return (Api_Status.Error, Current.ErrorObject);
                                }
                            }
                        default:
                            return await "GetMyActivitiesAsync".RecallApiAsync((int)response.StatusCode, Api_Status.Error).ConfigureAwait(false);
                    }
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (Api_Status.Error, e.Message);
                }
            }
            
            /// <summary>
            /// Builds the base fields for request code 35 and then appends every entry of dict
            /// before posting.
            /// </summary>
            public static async Task<(int respond, object respondObject)> WithdrawAsync(Dictionary<string, string> dict)
            {
                try
                {
                    if (UserDetails.Cookie == null)
                        throw new Exception(AppTools.GetResources().GetText(Resource.String.Lbl_something_went_wrong));

                     // The FormPostUtils instance is kept in a variable because its arrayContent
                     // is extended below before encoding.
                     FormPostUtils p = new FormPostUtils(35, UserDetails.AccessToken, AppSettings.Lang);
                    // Entries are appended after the base fields, in the dictionary's enumeration
                    // order. A null dict makes the foreach throw, and the catch block turns that
                    // into an error tuple.
                    foreach (KeyValuePair<string, string> keyValuePair in dict)
                    {
                        p.arrayContent.Add(new KeyValuePair<string, string>(keyValuePair.Key, keyValuePair.Value));
                    }

                    // The form is built directly from p.arrayContent, so the appended dict entries
                    // are included in the encoded body.
                    var formContent = new FormUrlEncodedContent(p.arrayContent);
                    var response = await ApiRequest.PostAsync(InitializeWoWonder.ApiEndpoints.Endpoint + UserDetails.AccessToken, formContent);
                    switch ((int)response.StatusCode)
                    {
                        case 200:
                            {
                                var stringRespond = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                                // The body is parsed as PostsActivitiesFetch, and only its Status
                                // field decides success.
                                var respondObject = JsonConvert.DeserializeObject<PostsActivitiesFetch>(stringRespond);
                                if (respondObject?.Status == 200)
                                    return (Api_Status.Ok, respondObject);
                                else
                                {
                                    Current.ErrorObject = JsonConvert.DeserializeObject<ErrorObject>(stringRespond);
                                    await "WithdrawAsync".API_DebugPost("35", formContent, stringRespond, DateTime.Now).ConfigureAwait(false);
                                    return (Api_Status.Error, Current.ErrorObject);
                                }
                            }
                        default:
                            // As elsewhere, a non-200 HTTP status is passed to RecallApiAsync with
                            // this method's name as the tag.
                            return await "WithdrawAsync".RecallApiAsync((int)response.StatusCode, Api_Status.Error)
                                .ConfigureAwait(false);
                    }
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (Api_Status.Error, e.Message);
                }
            }

            /// <summary>
            /// Fetches recommended users under request code 7 and returns a RecommendedUsersObject
            /// on success.
            /// </summary>
            public static async Task<(int respond, object respondObject)> GetRecommendedUsersAsync(string limit, string offset)
            {
                try
                {
                    if (UserDetails.Cookie == null)
                        throw new Exception(AppTools.GetResources().GetText(Resource.String.Lbl_something_went_wrong));

                    // ApiPostArray's result is kept as RequestParams so paging fields can be set
                    // on it afterwards.
                    RequestParams formContent = new FormPostUtils(7, UserDetails.AccessToken, AppSettings.Lang).ApiPostArray();
                    // limit and offset are not passed to FormPostUtils here; both are added
                    // through Set before posting.
                    formContent.Set("limit", limit);
                    formContent.Set("offset", offset);

                    var response = await ApiRequest.PostAsync(InitializeWoWonder.ApiEndpoints.Endpoint + UserDetails.AccessToken, formContent).ConfigureAwait(false);
                    switch ((int)response.StatusCode)
                    {
                        case 200:
                            {
                                var stringRespond = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                                // Success depends on RecommendedUsersObject.Status being 200.
                                var respondObject = JsonConvert.DeserializeObject<RecommendedUsersObject>(stringRespond);
                                if (respondObject?.Status == 200)
                                    return (Api_Status.Ok, respondObject);
                                else
                                {
                                    Current.ErrorObject = JsonConvert.DeserializeObject<ErrorObject>(stringRespond);
                                    await "GetRecommendedUsersAsync".API_DebugPost("7", formContent, stringRespond, DateTime.Now).ConfigureAwait(false);
                                    return (Api_Status.Error, Current.ErrorObject);
                                }
                            }
                        default:
                            return await "GetRecommendedUsersAsync".RecallApiAsync((int)response.StatusCode, Api_Status.Error).ConfigureAwait(false);
                    }
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (Api_Status.Error, e.Message);
                }
            }

            /// <summary>
            /// Sends a verification request with name, message and two image files as one multipart
            /// body under request code 32.
            /// </summary>
            public static async Task<(int respond, object respondObject)> VerificationAsync(string name, string message, string pathYourImage, string pathPassportImage)
            {
                try
                {
                    if (UserDetails.Cookie == null)
                        throw new Exception(AppTools.GetResources().GetText(Resource.String.Lbl_something_went_wrong));

                    // The cast requires ApiPostArray to return a Dictionary<string, string>. If it
                    // returns something else, an InvalidCastException is thrown and reaches the
                    // general catch.
                    var dataDictionary = (Dictionary<string, string>) new FormPostUtils(32, UserDetails.AccessToken, AppSettings.Lang, message: message, name: name).ApiPostArray();
                    MultipartFormDataContent formContent = new MultipartFormDataContent();


                    // Each text field becomes its own StringContent part and is added before the
                    // files, so the multipart body lists the text fields first.
                    foreach (var (key, value) in dataDictionary)
                    {
                        formContent.Add(new StringContent(value), key);
                    }

                    // Opening the file throws FileNotFoundException when pathYourImage does not
                    // exist, which is caught below before any request is sent.
                    var stream = new FileStream(pathYourImage, FileMode.Open, FileAccess.Read);
                    var fileYourImage = new StreamContent(stream);
                    // Path.GetFileName already strips the directories, and Split('/').Last() keeps
                    // whatever follows a last slash. For example, "/storage/photos/me.jpg" becomes
                    // "me.jpg" under the field "your_image".
                    formContent.Add(fileYourImage, "your_image", Path.GetFileName(pathYourImage).Split('/').Last());


                    // The passport image is opened only after the first image was opened and
                    // added.
                    var stream2 = new FileStream(pathPassportImage, FileMode.Open, FileAccess.Read);
                    var filePassportImage = new StreamContent(stream2);
                    // The passport file is attached under "passport_image", using the same
                    // file-name handling as the first image.
                    formContent.Add(filePassportImage, "passport_image", Path.GetFileName(pathPassportImage).Split('/').Last());


                    var response = await ApiRequest.PostAsync(InitializeWoWonder.ApiEndpoints.Endpoint + UserDetails.AccessToken, formContent).ConfigureAwait(false);
                    switch ((int)response.StatusCode)
                    {
                        case 200:
                            {
                                var stringRespond = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                                var respondObject = JsonConvert.DeserializeObject<MessageObject>(stringRespond);
                                if (respondObject?.Status == 200)
                                    return (Api_Status.Ok, respondObject);
                                else
                                {
                                    Current.ErrorObject = JsonConvert.DeserializeObject<ErrorObject>(stringRespond);
                                    // The multipart content is what gets logged here, together
                                    // with code "32".
                                    await "VerificationAsync".API_DebugPost("32", formContent, stringRespond, DateTime.Now).ConfigureAwait(false);
                                    return (Api_Status.Error, Current.ErrorObject);
                                }
                            }
                        default:
                            return await "VerificationAsync".RecallApiAsync((int)response.StatusCode, Api_Status.Error).ConfigureAwait(false);
                    }
                }
                catch (FileNotFoundException e1) //  when the file is not there
                {
                    // A missing file is reported and returned exactly like any other exception. A
                    // missing directory raises DirectoryNotFoundException instead and reaches the
                    // general catch with the same result.
                    Methods.DisplayReportResultTrack(e1);
                    return (Api_Status.Error, e1.Message);
                }

                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (Api_Status.Error, e.Message);
                }
            } 

            /// <summary>
            /// Reports userId with the given text under request code 50.
            /// </summary>
            public static async Task<(int respond, object respondObject)> ReportUserAsync(string userId, string text)
            {
                try
                {
                    if (UserDetails.Cookie == null)
                        throw new Exception(AppTools.GetResources().GetText(Resource.String.Lbl_something_went_wrong));
                    
                    // userId and text are passed by name and sent without checks in this method.
                    var formContent = new FormUrlEncodedContent(new FormPostUtils(50, UserDetails.AccessToken, AppSettings.Lang, userId: userId, text: text ).ApiPostArray());
                    var response = await ApiRequest.PostAsync(InitializeWoWonder.ApiEndpoints.Endpoint + UserDetails.AccessToken, formContent).ConfigureAwait(false);
                    switch ((int)response.StatusCode)
                    {
                        case 200:
                            {
                                var stringRespond = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                                var respondObject = JsonConvert.DeserializeObject<MessageObject>(stringRespond);
                                if (respondObject?.Status == 200)
                                    return (Api_Status.Ok, respondObject);
                                else
                                {
                                    Current.ErrorObject = JsonConvert.DeserializeObject<ErrorObject>(stringRespond);
                                    // Failures are logged with code "50", matching the request
                                    // code above.
                                    await "ReportUserAsync".API_DebugPost("50", formContent, stringRespond, DateTime.Now).ConfigureAwait(false);
                                    return (Api_Status.Error, Current.ErrorObject);
                                }
                            }
                        default:
                            return await "ReportUserAsync".RecallApiAsync((int)response.StatusCode, Api_Status.Error).ConfigureAwait(false);
                    }
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (Api_Status.Error, e.Message);
                }
            }

            /// <summary>
            /// Sends request code 52 for userId and returns the parsed MessageObject on success.
            /// </summary>
            public static async Task<(int respond, object respondObject)> StopNotifyAsync(string userId)
            {
                try
                {
                    if (UserDetails.Cookie == null)
                        throw new Exception(AppTools.GetResources().GetText(Resource.String.Lbl_something_went_wrong));

                    var formContent = new FormUrlEncodedContent(new FormPostUtils(52, UserDetails.AccessToken, AppSettings.Lang, userId: userId).ApiPostArray());
                    var response = await ApiRequest.PostAsync(InitializeWoWonder.ApiEndpoints.Endpoint + UserDetails.AccessToken, formContent).ConfigureAwait(false);
                    switch ((int)response.StatusCode)
                    {
                        case 200:
                            {
                                var stringRespond = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                                var respondObject = JsonConvert.DeserializeObject<MessageObject>(stringRespond);
                                if (respondObject?.Status == 200)
                                    return (Api_Status.Ok, respondObject);
                                else
                                {
                                    Current.ErrorObject = JsonConvert.DeserializeObject<ErrorObject>(stringRespond);
                                    // Debug code "52" matches the request code used to build the
                                    // form.
                                    await "StopNotifyAsync".API_DebugPost("52", formContent, stringRespond, DateTime.Now).ConfigureAwait(false);
                                    return (Api_Status.Error, Current.ErrorObject);
                                }
                            }
                        default:
                            return await "StopNotifyAsync".RecallApiAsync((int)response.StatusCode, Api_Status.Error).ConfigureAwait(false);
                    }
                }
                catch (Exception e)
                {
                    Methods.DisplayReportResultTrack(e);
                    return (Api_Status.Error, e.Message);
                }
            }

            /// <summary>
            /// Fetches the friends' birthday list under request code 55 with no extra fields.
            /// </summary>
            public static async Task<(int respond, object respondObject)> GetFriendsBirthdayAsync()
            {
                try
                {
                    if (UserDetails.Cookie == null)
                        throw new Exception(AppTools.GetResources().GetText(Resource.String.Lbl_something_went_wrong));

                    var formContent = new FormUrlEncodedContent(new FormPostUtils(55, UserDetails.AccessToken, AppSettings.Lang).ApiPostArray());
                    var response = await ApiRequest.PostAsync(InitializeWoWonder.ApiEndpoints.Endpoint + UserDetails.AccessToken, formContent).ConfigureAwait(false);
                    switch ((int)response.StatusCode)
                    {
                        case 200:
                            {
                                var stringRespond = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                                // The body is parsed as FriendsBirthdayObject rather than
                                // MessageObject.
                                var respondObject = JsonConvert.DeserializeObject<FriendsBirthdayObject>(stringRespond);
                                // Success depends on Users being present rather than on a Status
                                // field, so an empty Users list is still returned as Ok.
                                if (respondObject?.Users != null)
                                    return (Api_Status.Ok, respondObject);
                                else
                                {
                                    Current.ErrorObject = JsonConvert.DeserializeObject<ErrorObject>(stringRespond);
                                    // When Users is missing, the body is parsed again as
                                    // ErrorObject, stored and logged with code "55".
                                    await "GetFriendsBirthdayAsync".API_DebugPost("55", formContent, stringRespond, DateTime.Now).ConfigureAwait(false);
                                    return (Api_Status.Error, Current.ErrorObject);
                                }
                            }
                        default:
                            return await "GetFriendsBirthdayAsync".RecallApiAsync((int)response.StatusCode, Api_Status.Error).ConfigureAwait(false);
                    }
                }
                catch (Exception e)
                {
                    // As in every method here except AddToFamilyAsync, the exception is reported
                    // through Methods.DisplayReportResultTrack and returned as an error tuple.
                    Methods.DisplayReportResultTrack(e);
                    return (Api_Status.Error, e.Message);
                }
            }
        }
    }
}
