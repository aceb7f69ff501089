/*
 * Changes pages on the server: deleting one, creating one from a name, title, description and
 * category, and liking or disliking one. Each method checks the license state and the stored
 * access token, posts a form whose server_key field carries that token, and reads the reply as its
 * own success type. A reply with status 200 is returned as (200, object). Otherwise the body is
 * parsed as an ErrorObject, the form and reply go to ApiTraceLogger tagged with a reflected type
 * name, and 400 is returned. Any exception is logged the same way and returned as 404, with a
 * fixed prefix before its message.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Page;
using static GaldaLia.InitializeWoWonder;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Page
        {
            /// <summary>
            /// Delete Page 
            /// </summary>
            /// <param name="pageId">The page's id.</param>
            /// <returns></returns>
            public static async Task<(int apiStatus, object respond)> DeletePage(string pageId)
            {
                // Validation failures throw with fixed English text, which the catch then returns
                // inside the 404 message.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception("The client is not initialized.");

                    // The check reads LicenseKeys.AccessTokenKey through GetSetting, while the
                    // form sends GetToken's value for the same key under server_key, next to
                    // page_id.
                    if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception("The server key is missing.");

                    //Post Data
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("page_id", pageId)
                    });

                    HttpResponseMessage response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.DeletePage + Current.AccessToken, formContent), 4);

                    string json = await response.Content.ReadAsStringAsync();
                    // The reply is read as MessageObject. An empty body gives null, which the
                    // null-conditional status check sends to the error path.
                    var objectError = JsonConvert.DeserializeObject<MessageObject>(json);

                    if (objectError?.Status == 200)
                    {
                        return (200, objectError);
                    }

                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(json);
                    // The trace tag is the declaring type's full name found by reflection; if
                    // either lookup yields null, the tag is null.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, json, MethodBase.GetCurrentMethod()?.DeclaringType?.FullName);
                    return (400, errorObject);
                }
                catch (Exception e)
                {
                    // MethodInfo inherits GetCurrentMethod from MethodBase, so both lookups on
                    // this line call the same static method.
                    ApiTraceLogger.LogException(e, MethodInfo.GetCurrentMethod()?.DeclaringType?.FullName, MethodBase.GetCurrentMethod()?.Name, 411);
                    return (404, " While loading data from server, this error occurred -> " + e.Message);
                }
            }

            /// <summary>
            /// Create a new page 
            /// </summary>
            /// <param name="pageName">Page name.</param>
            /// <param name="pageTitle">The title of the page.</param>
            /// <param name="description">Page description.</param>
            /// <param name="category">Page category id </param>
            /// <returns></returns>
            public static async Task<(int apiStatus, object respond)> CreateAPage(string pageName, string pageTitle, string description, string category)
            {
                // All four strings are sent as given, and none is checked for being empty, so
                // missing values reach the server. Per the doc comment, category is a category id.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception("The client is not initialized.");

                    if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception("The server key is missing.");

                    //Post Data
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("page_name", pageName),
                        new KeyValuePair<string, string>("page_title", pageTitle),
                        new KeyValuePair<string, string>("page_description", description),
                        new KeyValuePair<string, string>("page_category", category),
                    });

                    HttpResponseMessage response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.PostPages + Current.AccessToken, formContent), 4);

                    string json = await response.Content.ReadAsStringAsync();
                    // The reply is read as CreatePageObject, so a 200 result carries that type
                    // rather than the MessageObject returned by DeletePage and LikePage.
                    var objectError = JsonConvert.DeserializeObject<CreatePageObject>(json);

                    if (objectError?.Status == 200)
                    {
                        return (200, objectError);
                    }

                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(json);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, json, MethodBase.GetCurrentMethod()?.DeclaringType?.FullName);
                    return (400, errorObject);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, MethodInfo.GetCurrentMethod()?.DeclaringType?.FullName, MethodBase.GetCurrentMethod()?.Name, 326);
                    // This uses the same 404 prefix as DeletePage and LikePage, so the text alone
                    // does not say which call failed.
                    return (404, " While loading data from server, this error occurred -> " + e.Message);
                }
            }

            /// <summary>
            /// Like or Dislike page
            /// </summary>
            /// <param name="pageId">The page's id for like.</param>
            /// <param name="type">like or dislike</param>
            /// <returns></returns>
            public static async Task<(int apiStatus, object respond)> LikePage(string pageId, string type)
            {
                // type is passed straight through. The doc comment names like or dislike, but no
                // value is checked here, so any other string reaches the server.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception("The client is not initialized.");

                    if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception("The server key is missing.");

                    //Post Data
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("page_id", pageId),
                        new KeyValuePair<string, string>("type", type)
                    });

                    HttpResponseMessage response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.LikePage + Current.AccessToken, formContent), 4);

                    string json = await response.Content.ReadAsStringAsync();
                    // Like DeletePage, it reads a MessageObject, so both calls return the same
                    // success type on 200.
                    var objectError = JsonConvert.DeserializeObject<MessageObject>(json);

                    if (objectError?.Status == 200)
                    {
                        return (200, objectError);
                    }

                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(json);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, json, MethodBase.GetCurrentMethod()?.DeclaringType?.FullName);
                    return (400, errorObject);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, MethodInfo.GetCurrentMethod()?.DeclaringType?.FullName, MethodBase.GetCurrentMethod()?.Name, 539);
                    return (404, " While loading data from server, this error occurred -> " + e.Message);
                }
            }
        }
    }
}
