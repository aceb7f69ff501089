/*
 * Wraps three form-encoded POST calls to the server's article endpoints and returns each outcome
 * as a status code paired with a loosely typed payload. Every method follows the same sequence. It
 * checks the license state and the stored access-token setting, then builds a form that starts
 * with server_key, posts it through ApiResponseParser's shared client and retry helper, and reads
 * the body as a string. Next it tries a typed success object, then an ErrorObject. The only shared
 * state is read from static helpers: ApiTraceLogger.LicenseState, the stored settings and
 * Current.AccessToken, which is appended to every URL.
 */
using Android.Content;
using System;
using System.Net.Http;
using System.Text.Json;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Newtonsoft.Json;
using GaldaLia.Classes.Articles;
using GaldaLia.Classes.Global;
using InitializeBriteRio = GaldaLia.InitializeWoWonder;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Article
        {
            /// <summary>
            /// Evaluated on every access, so the localized text reflects the current resources; it
            /// is only used as input to BinaryD when the license check fails.
            /// </summary>
            private static string InternetConnectionIsDisabled => Application.Context.GetText(Resource.String.InternetIsDisconnected);

            /// <summary>
            /// Prefix for the 404 message built in each catch block.
            /// </summary>
            private static string WentWrongText => Application.Context.GetText(Resource.String.Lbl_SomeThingWentWrong);

            /// <summary>
            /// Returns (200, TypeCodeObject) when the body reports status 200, (400, ErrorObject)
            /// for any other parsed reply, and (404, string) when an exception is caught inside the
            /// try.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> CreateArticle(string id, string text, string contentId)
            {
                // A const interpolated string compiles only if its parts are constants. The same
                // label is used for the trace upload and the exception log.
                const string methodName = $"/{InitializeBriteRio.T.P}_Article";

                // These two checks sit outside the try, so their exceptions reach the caller
                // instead of becoming a 404 tuple; callers must handle both paths.
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(InternetConnectionIsDisabled));
                if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                    throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(UserDetails.AccessToken_Error));

                try
                {
                    // The server_key comes from GetToken, while the emptiness check above used
                    // GetSetting with the same key.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeBriteRio.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("id", id),
                        new KeyValuePair<string, string>("text", text),
                        new KeyValuePair<string, string>("content_id", contentId),
                        new KeyValuePair<string, string>("bool", ResourceStringDecoder.DecodeString("", 59039)),
                    });

                    // Concatenating a null Current.AccessToken yields the bare endpoint URL, since
                    // string concatenation treats null as empty.
                    HttpResponseMessage response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.ArticleCommentsUrl + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    var data = JsonConvert.DeserializeObject<TypeCodeObject>(respond);
                    // A null result, which Json.NET returns for an empty body, falls through to
                    // the error branch.
                    if (data != null && data.Status == 200)
                        return (200, data);

                    // If the body is not valid JSON, the earlier DeserializeObject throws first
                    // and control goes to the catch, so a 400 always means the body parsed. The
                    // ErrorObject itself can still be null for an empty body.
                    var ex = Newtonsoft.Json.JsonConvert.DeserializeObject<GaldaLia.Classes.Global.ErrorObject>(respond);

                    // Awaited before returning, so a failing trace upload turns a 400 into a 404
                    // through the catch.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, methodName);
                    return (400, ex);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, methodName, ResourceStringDecoder.DecodeString("", 57651), 482);
                    // For example, a timeout gives the went-wrong text, then " => ", then the
                    // exception's message, as a plain string rather than an object.
                    return (404, WentWrongText + " => " + e.Message);
                }
            }

            /// <summary>
            /// All arguments are sent verbatim as form strings, with no parsing or range checking.
            /// The fetch value defaults to "user_data" when the caller omits it.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> GetUsersArticles(string userId, string limit, string offset, string filter, string fetch = "user_data")
            {
                const string methodName = $"/{InitializeBriteRio.T.P}_Article";

                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(InternetConnectionIsDisabled));
                if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                    throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(UserDetails.AccessToken_Error));

                try
                {
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeBriteRio.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("id", userId),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("offset", offset),
                        new KeyValuePair<string, string>("filter", filter),
                        new KeyValuePair<string, string>("fetch", fetch),
                    });

                    HttpResponseMessage response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.UserArticlesUrl + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    var data = JsonConvert.DeserializeObject<GetUsersArticlesObject>(respond);
                    // The null-conditional makes a null result compare unequal to 200, which
                    // matches the explicit null check in CreateArticle.
                    if (data?.Status == 200)
                    {
                        return (200, data);
                    }

                    var ex = Newtonsoft.Json.JsonConvert.DeserializeObject<GaldaLia.Classes.Global.ErrorObject>(respond);

                    // Same ordering as CreateArticle: the request form and raw reply are traced
                    // before the 400 is returned.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, methodName);
                    return (400, ex);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, methodName, ResourceStringDecoder.DecodeString("", 60304), 61);
                    return (404, WentWrongText + " => " + e.Message);
                }
            }

            /// <summary>
            /// Sends only the server key and the offset; the caller supplies paging by passing the
            /// offset as a string.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> GetArticles(string offset)
            {
                const string methodName = $"/{InitializeBriteRio.T.P}_Article";

                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(InternetConnectionIsDisabled));
                if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                    throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(UserDetails.AccessToken_Error));

                try
                {
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeBriteRio.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("offset", offset)
                    });

                    HttpResponseMessage response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.ArticlesUrl + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    // Parsed into GetArticlesObject; only its Status field decides between the 200
                    // and 400 branches.
                    var data = JsonConvert.DeserializeObject<GetArticlesObject>(respond);
                    if (data?.Status == 200)
                    {
                        return (200, data);
                    }

                    var ex = Newtonsoft.Json.JsonConvert.DeserializeObject<GaldaLia.Classes.Global.ErrorObject>(respond);

                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, methodName);
                    return (400, ex);
                }
                catch (Exception e)
                {
                    // Each method passes a different trailing number to LogException, so log
                    // entries can be told apart even though all three share one methodName.
                    ApiTraceLogger.LogException(e, methodName, ResourceStringDecoder.DecodeString("", 60639), 103);
                    return (404, WentWrongText + " => " + e.Message);
                }
            }
        }
    }
}
