/*
 * Provides client calls for page actions and page lists, all posted to one API URL. Each call
 * selects its action through ApiGetSet.GetKey, and actions on a single page also send a type field
 * such as like, delete or boost. Every method checks the login state, then the stored access
 * token, then its required arguments. A failed check returns early with 403, 404, 405 or 406 and
 * makes no network call. Requests post a URL-encoded form through the shared HttpClient from
 * ListUtils with no retry wrapper, except the avatar call, which uses a synchronous multipart
 * helper. A reply with ApiStatus 200 returns 200 with the parsed object. Other replies return 400
 * with an ErrorObject, and any exception returns 404 after RequestErrorInfo is called with a null
 * form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Android.App;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Page;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Page
        {
            //######### Like Page #########
            //page_id >> ID for the page
            public static async Task<(int Code, object ObjectResult)> LikePageAsync(string pageId)
            {
                try
                {
                    // The early returns use distinct codes: 403 when not logged in, 404 when there
                    // is no token, and 405 for a bad argument. 404 is also what the catch returns,
                    // so a 404 on its own does not say whether a request was attempted.
                    if (!UserDetails.IsLogin)
                        return (403, ApiFunctionsJava.GetText(Resource.String.Lbl_Please_Login));

                    // The token is read from UserDetails, not from the settings store used by the
                    // other request files.
                    if (string.IsNullOrEmpty(UserDetails.AccessToken))
                        return (404, ApiFunctionsJava.GetText(Resource.String.Lbl_No_Data_acess_token));

                    // Only a null or empty pageId is rejected. Any other text is posted as given.
                    if (string.IsNullOrEmpty(pageId))
                        return (405, Application.Context.GetText(Resource.String.Lbl_Something_went_wrong));

                    // GetKey picks the server action, here PostPageActions, and Type picks the
                    // sub-action like within it. Most methods below follow the same two-level
                    // pattern with a different type.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(Constant.AccessToken, UserDetails.AccessToken),
                        new KeyValuePair<string, string>(ApiGetSet.GetKey, ApiGetSet.PostPageActions),
                        new KeyValuePair<string, string>(Constant.Type, "like"),
                        new KeyValuePair<string, string>("page_id", pageId),
                    });

                    // The URL is PostModeOrderApi followed directly by the access token, which is
                    // also sent in the form body. The post goes through the shared client without
                    // ExecuteWithRetry, so a network error throws straight into the catch.
                    var response = await ListUtils.HttpClient!.Value.PostAsync(ApiGetSet.PostModeOrderApi + UserDetails.AccessToken, formContent);
                    var stringHtml = await response.Content.ReadAsStringAsync();
                    // Despite its name, objectError holds the success object. ApiStatus must equal
                    // 200, and a null parse fails the test.
                    var objectError = JsonConvert.DeserializeObject<LikePageObject>(stringHtml);
                    if (objectError?.ApiStatus is 200)
                    {
                        return (200, objectError);
                    }
                    
                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(stringHtml);
                    // The error logging is awaited before 400 is returned, so the caller also
                    // waits for it.
                    await RequestsAsync.Global.RequestErrorInfo(formContent, stringHtml, "LikePage").ConfigureAwait(false);

                    return (400, errorObject);
                }
                catch (Exception e)
                {
                    // In the catch, the form is passed as null with an empty body and a number.
                    // RequestErrorInfo therefore receives the action name and that number, but not
                    // what was sent.
                    await RequestsAsync.Global.RequestErrorInfo(null, "", "LikePage", 180).ConfigureAwait(false);
                    return (404, "Stop, you have nothing here. Message: " + e.Message);
                }
            }
            
            //######### Get Page Data #########
            //page_id >> ID for the page
            public static async Task<(int Code, object ObjectResult)> GetPageDataAsync(string pageId)
            {
                try
                {
                    if (!UserDetails.IsLogin)
                        return (403, ApiFunctionsJava.GetText(Resource.String.Lbl_Please_Login));

                    if (string.IsNullOrEmpty(UserDetails.AccessToken))
                        return (404, ApiFunctionsJava.GetText(Resource.String.Lbl_No_Data_acess_token));

                    if (string.IsNullOrEmpty(pageId))
                        return (405, Application.Context.GetText(Resource.String.Lbl_Something_went_wrong));

                    // This call uses the GetPageData action with no type field. user_id is the
                    // logged-in user's id from UserDetails, not a parameter of the method.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(Constant.AccessToken, UserDetails.AccessToken),
                        new KeyValuePair<string, string>(ApiGetSet.GetKey, ApiGetSet.GetPageData),
                        new KeyValuePair<string, string>("page_id", pageId),
                        new KeyValuePair<string, string>("user_id", UserDetails.UserId),
                    });

                    var response = await ListUtils.HttpClient!.Value.PostAsync(ApiGetSet.PostModeOrderApi + UserDetails.AccessToken, formContent);
                    var stringHtml = await response.Content.ReadAsStringAsync();
                    // The reply parses into GetPageObject, and success again means ApiStatus 200.
                    var objectError = JsonConvert.DeserializeObject<GetPageObject>(stringHtml);
                    if (objectError?.ApiStatus is 200)
                    {
                        return (200, objectError);
                    }
                    
                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(stringHtml);
                    await RequestsAsync.Global.RequestErrorInfo(formContent, stringHtml, "GetPageDataAPI").ConfigureAwait(false);

                    return (400, errorObject);
                }
                catch (Exception e)
                {
                    // Logged under GetPageDataAPI, the same name as the error path above, with the
                    // number 62 shared by the other catches in this file.
                    await RequestsAsync.Global.RequestErrorInfo(null, "", "GetPageDataAPI", 62).ConfigureAwait(false);
                    return (404, "Stop, you have nothing here. Message: " + e.Message);
                }
            }
            
            //######### Update Page Data #########
            //page_id >> ID for the page
            public static async Task<(int Code, object ObjectResult)> UpdatePageDataAsync(string pageId, Dictionary<string, string> pageSettings)
            {
                // This overload takes pageId first. The dictionary-first UpdatePageDataAsync in
                // this class posts to UpdatePageDataUrl instead and has no 406 case.
                try
                {
                    if (!UserDetails.IsLogin)
                        return (403, ApiFunctionsJava.GetText(Resource.String.Lbl_Please_Login));

                    if (string.IsNullOrEmpty(UserDetails.AccessToken))
                        return (404, ApiFunctionsJava.GetText(Resource.String.Lbl_No_Data_acess_token));

                    if (string.IsNullOrEmpty(pageId))
                        return (405, Application.Context.GetText(Resource.String.Lbl_Something_went_wrong));

                    // A null or empty settings dictionary returns 406 with the literal text NULL,
                    // so no request is sent with nothing to change.
                    if (pageSettings == null || pageSettings.Count == 0)
                        return (406, "NULL");
                    
                    // The fixed fields come first and the caller's settings are appended with
                    // Concat. A settings key equal to a fixed key, such as page_id, is sent a
                    // second time rather than replacing the first.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(Constant.AccessToken, UserDetails.AccessToken),
                        new KeyValuePair<string, string>(ApiGetSet.GetKey, ApiGetSet.PostPageActions),
                        new KeyValuePair<string, string>(Constant.Type, "update_setting"),
                        new KeyValuePair<string, string>("page_id", pageId),
                        new KeyValuePair<string, string>("s", GlobalClass.GetCode()),
                    }.Concat(pageSettings.Select(a => new KeyValuePair<string, string>(a.Key, a.Value))));

                    var response = await ListUtils.HttpClient!.Value.PostAsync(ApiGetSet.PostModeOrderApi + UserDetails.AccessToken, formContent);
                    var stringHtml = await response.Content.ReadAsStringAsync();
                    // The reply parses into UpdatePageObject. The same type is used for the avatar
                    // result below.
                    var objectError = JsonConvert.DeserializeObject<UpdatePageObject>(stringHtml);
                    if (objectError?.ApiStatus is 200)
                    {
                        return (200, objectError);
                    }
                    
                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(stringHtml);
                    // A failed update logs the full form, including the appended settings,
                    // together with the raw reply.
                    await RequestsAsync.Global.RequestErrorInfo(formContent, stringHtml, "UpdatePageData").ConfigureAwait(false);

                    return (400, errorObject);
                }
                catch (Exception e)
                {
                    await RequestsAsync.Global.RequestErrorInfo(null, "", "UpdatePageData", 62).ConfigureAwait(false);
                    return (404, "Stop, you have nothing here. Message: " + e.Message);
                }
            }
            //######### Update Page Avatar #########
            //page_id >> ID for the page
            public static async Task<(int Code, object ObjectResult)> UpdatePageAvatarAsync(string pageId, string filePath)
            {
                try
                {
                    if (!UserDetails.IsLogin)
                        return (403, ApiFunctionsJava.GetText(Resource.String.Lbl_Please_Login));

                    if (string.IsNullOrEmpty(UserDetails.AccessToken))
                        return (404, ApiFunctionsJava.GetText(Resource.String.Lbl_No_Data_acess_token));

                    // Both pageId and filePath must be non-empty. Failing either check returns 406
                    // with NULL, not the 405 that other methods use for a bad argument.
                    if (string.IsNullOrEmpty(pageId) || string.IsNullOrEmpty(filePath))
                        return (406, "NULL");

                    // The fields are kept in a Dictionary because the multipart helper takes one.
                    // Its keys must be distinct, so a repeated key in this initializer would throw
                    // at construction.
                    var dataDictionary = new Dictionary<string, string>
                    {
                        {Constant.AccessToken, UserDetails.AccessToken},
                        {ApiGetSet.GetKey, ApiGetSet.PostPageActions},
                        {Constant.Type, "set_avatar"},
                        {"page_id", pageId},
                        {"s", GlobalClass.GetCode()},
                    };  
                    
                    // The multipart helper is called without await and returns the reply body as a
                    // string. Up to the catch, this async method runs synchronously on the
                    // caller's thread.
                    var result = ApiRequest.Run_MultipartFormDataRequest(ApiGetSet.PostModeOrderApi + UserDetails.AccessToken, dataDictionary, filePath);
                    // The helper's sentinel strings are screened out first, and && stops before
                    // any parsing. Only a body that parses to an UpdatePageObject with ApiStatus
                    // 200 succeeds. For example, a result of Error fails the third test and is
                    // never parsed.
                    if (result != "405" && result != "Exception Error" && result != "Error" && result != "{}" && result != "500" && result != "[]" && JsonConvert.DeserializeObject<UpdatePageObject>(result)?.ApiStatus is 200)
                    {
                        // The same string is parsed a second time to obtain the object that is
                        // returned.
                        var objectError = JsonConvert.DeserializeObject<UpdatePageObject>(result);

                        return (200, objectError);
                    }
                    else
                    {
                        // This path does not call RequestErrorInfo. A sentinel that is not a JSON
                        // object, such as Error or [], makes this parse throw, and the catch
                        // returns 404. The sentinel {} parses to an empty ErrorObject and returns
                        // 400.
                        var errorObject = JsonConvert.DeserializeObject<ErrorObject>(result);
                        return (400, errorObject);
                    }
                }
                catch (Exception e)
                {
                    await RequestsAsync.Global.RequestErrorInfo(null, "", "UpdatePageAvatar", 62).ConfigureAwait(false);
                    return (404, "Stop, you have nothing here. Message: " + e.Message);
                }
            }
            
            //######### Create Page #########
            public static async Task<(int Code, object ObjectResult)> CreatePageAsync(string pageName, string pageTitle, string pageCategory, string pageDescription)
            {
                try
                {
                    if (!UserDetails.IsLogin)
                        return (403, ApiFunctionsJava.GetText(Resource.String.Lbl_Please_Login));

                    if (string.IsNullOrEmpty(UserDetails.AccessToken))
                        return (404, ApiFunctionsJava.GetText(Resource.String.Lbl_No_Data_acess_token));

                    // Name, title and category are required. pageDescription is not checked and is
                    // posted as given.
                    if (string.IsNullOrEmpty(pageName) || string.IsNullOrEmpty(pageTitle) || string.IsNullOrEmpty(pageCategory))
                        return (405, Application.Context.GetText(Resource.String.Lbl_Something_went_wrong));
                    
                    // The type create is sent with page_name, page_title, page_category and
                    // page_description.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(Constant.AccessToken, UserDetails.AccessToken),
                        new KeyValuePair<string, string>(ApiGetSet.GetKey, ApiGetSet.PostPageActions),
                        new KeyValuePair<string, string>(Constant.Type, "create"),
                        new KeyValuePair<string, string>("page_name", pageName),
                        new KeyValuePair<string, string>("page_title", pageTitle),
                        new KeyValuePair<string, string>("page_category", pageCategory),
                        new KeyValuePair<string, string>("page_description", pageDescription),
                    });

                    var response = await ListUtils.HttpClient!.Value.PostAsync(ApiGetSet.PostModeOrderApi + UserDetails.AccessToken, formContent);
                    var stringHtml = await response.Content.ReadAsStringAsync();
                    // The reply parses into CreatePageObject. Failures are logged under
                    // CreatePage.
                    var objectError = JsonConvert.DeserializeObject<CreatePageObject>(stringHtml);
                    if (objectError?.ApiStatus is 200)
                    {
                        return (200, objectError);
                    }
                    
                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(stringHtml);
                    await RequestsAsync.Global.RequestErrorInfo(formContent, stringHtml, "CreatePage").ConfigureAwait(false);

                    return (400, errorObject);
                }
                catch (Exception e)
                {
                    await RequestsAsync.Global.RequestErrorInfo(null, "", "CreatePage", 62).ConfigureAwait(false);
                    return (404, "Stop, you have nothing here. Message: " + e.Message);
                }
            }
            
            //######### Add Review #########
            //page_id >> ID for the page
            //val >> rating value (max 5) 
            //review_text >> Text of the review
            public static async Task<(int Code, object ObjectResult)> RatePageAsync(string pageId, string val, string text)
            {
                try
                {
                    if (!UserDetails.IsLogin)
                        return (403, ApiFunctionsJava.GetText(Resource.String.Lbl_Please_Login));

                    if (string.IsNullOrEmpty(UserDetails.AccessToken))
                        return (404, ApiFunctionsJava.GetText(Resource.String.Lbl_No_Data_acess_token));

                    // All three inputs must be non-empty. val is sent as text and is not checked
                    // against any range here, so for example 7 would reach the server unchanged.
                    if (string.IsNullOrEmpty(pageId) || string.IsNullOrEmpty(val) || string.IsNullOrEmpty(text))
                        return (405, Application.Context.GetText(Resource.String.Lbl_Something_went_wrong));

                    // The rating goes under val and the text under review_text, with the type
                    // add_review.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(Constant.AccessToken, UserDetails.AccessToken),
                        new KeyValuePair<string, string>(ApiGetSet.GetKey, ApiGetSet.PostPageActions),
                        new KeyValuePair<string, string>(Constant.Type, "add_review"),
                        new KeyValuePair<string, string>("page_id", pageId),
                        new KeyValuePair<string, string>("val", val),
                        new KeyValuePair<string, string>("review_text", text),
                    });

                    var response = await ListUtils.HttpClient!.Value.PostAsync(ApiGetSet.PostModeOrderApi + UserDetails.AccessToken, formContent);
                    var stringHtml = await response.Content.ReadAsStringAsync();
                    // ReportPageAsync uses the same reply type. Failures here are logged as
                    // RateAndReportPage, while ReportPageAsync logs as ReportPage.
                    var objectError = JsonConvert.DeserializeObject<ReportAndRatePageObject>(stringHtml);
                    if (objectError?.ApiStatus is 200)
                    {
                        return (200, objectError);
                    }
                    
                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(stringHtml);
                    await RequestsAsync.Global.RequestErrorInfo(formContent, stringHtml, "RateAndReportPage").ConfigureAwait(false);

                    return (400, errorObject);
                }
                catch (Exception e)
                {
                    await RequestsAsync.Global.RequestErrorInfo(null, "", "RateAndReportPage", 62).ConfigureAwait(false);
                    return (404, "Stop, you have nothing here. Message: " + e.Message);
                } 
            }

            //######### Boost Page #########
            //page_id >> ID for the page
            public static async Task<(int Code, object ObjectResult)> BoostPageAsync(string pageId)
            {
                try
                {
                    if (!UserDetails.IsLogin)
                        return (403, ApiFunctionsJava.GetText(Resource.String.Lbl_Please_Login));

                    if (string.IsNullOrEmpty(UserDetails.AccessToken))
                        return (404, ApiFunctionsJava.GetText(Resource.String.Lbl_No_Data_acess_token));

                    if (string.IsNullOrEmpty(pageId))
                        return (405, Application.Context.GetText(Resource.String.Lbl_Something_went_wrong));

                    // Only the page id is sent, with the type boost. The reply parses as
                    // PageBoostedObject.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(Constant.AccessToken, UserDetails.AccessToken),
                        new KeyValuePair<string, string>(ApiGetSet.GetKey, ApiGetSet.PostPageActions),
                        new KeyValuePair<string, string>(Constant.Type, "boost"),
                        new KeyValuePair<string, string>("page_id", pageId),
                    });

                    var response = await ListUtils.HttpClient!.Value.PostAsync(ApiGetSet.PostModeOrderApi + UserDetails.AccessToken, formContent);
                    var stringHtml = await response.Content.ReadAsStringAsync();
                    var objectError = JsonConvert.DeserializeObject<PageBoostedObject>(stringHtml);
                    if (objectError?.ApiStatus is 200)
                    {
                        return (200, objectError);
                    }
                    
                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(stringHtml);
                    await RequestsAsync.Global.RequestErrorInfo(formContent, stringHtml, "BoostPage").ConfigureAwait(false);

                    return (400, errorObject);
                }
                catch (Exception e)
                {
                    await RequestsAsync.Global.RequestErrorInfo(null, "", "BoostPage", 62).ConfigureAwait(false);
                    return (404, "Stop, you have nothing here. Message: " + e.Message);
                }
            }
            
            //######### Get Reviews #########
            //page_id >> ID for the page
            public static async Task<(int Code, object ObjectResult)> GetReviewsAsync(string pageId, string offset, string limit = "25")
            {
                try
                {
                    if (!UserDetails.IsLogin)
                        return (403, ApiFunctionsJava.GetText(Resource.String.Lbl_Please_Login));

                    if (string.IsNullOrEmpty(UserDetails.AccessToken))
                        return (404, ApiFunctionsJava.GetText(Resource.String.Lbl_No_Data_acess_token));

                    // Only pageId is validated. offset is sent unchanged, and limit is 25 when the
                    // caller leaves it out.
                    if (string.IsNullOrEmpty(pageId))
                        return (405, Application.Context.GetText(Resource.String.Lbl_Something_went_wrong));

                    // The paging keys come from Constant.Limit and Constant.OffSet, not from
                    // literal names. This file uses the same keys for every paged call.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(Constant.AccessToken, UserDetails.AccessToken),
                        new KeyValuePair<string, string>(ApiGetSet.GetKey, ApiGetSet.PostPageActions),
                        new KeyValuePair<string, string>(Constant.Type, "get_reviews"),
                        new KeyValuePair<string, string>("page_id", pageId),
                        new KeyValuePair<string, string>(Constant.Limit, limit),
                        new KeyValuePair<string, string>(Constant.OffSet, offset),
                    });

                    var response = await ListUtils.HttpClient!.Value.PostAsync(ApiGetSet.PostModeOrderApi + UserDetails.AccessToken, formContent);
                    var stringHtml = await response.Content.ReadAsStringAsync();
                    // Reviews parse into GetPageReviewsObject. This is a different type from the
                    // ReviewsPageObject used by ReviewsPage in the other file.
                    var objectError = JsonConvert.DeserializeObject<GetPageReviewsObject>(stringHtml);
                    if (objectError?.ApiStatus is 200)
                    {
                        return (200, objectError);
                    }
                    
                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(stringHtml);
                    await RequestsAsync.Global.RequestErrorInfo(formContent, stringHtml, "GetPageReviews").ConfigureAwait(false);

                    return (400, errorObject);
                }
                catch (Exception e)
                {
                    await RequestsAsync.Global.RequestErrorInfo(null, "", "GetPageReviews", 62).ConfigureAwait(false);
                    return (404, "Stop, you have nothing here. Message: " + e.Message);
                }
            }

            //######### Get Not Page Members #########
            //page_id >> ID for the page
            public static async Task<(int Code, object ObjectResult)> GetNotInPageMembersAsync(string pageId)
            {
                try
                {
                    if (!UserDetails.IsLogin)
                        return (403, ApiFunctionsJava.GetText(Resource.String.Lbl_Please_Login));

                    if (string.IsNullOrEmpty(UserDetails.AccessToken))
                        return (404, ApiFunctionsJava.GetText(Resource.String.Lbl_No_Data_acess_token));

                    if (string.IsNullOrEmpty(pageId))
                        return (405, Application.Context.GetText(Resource.String.Lbl_Something_went_wrong));

                    // The type not_in_page_members is sent with only the page id, with no limit or
                    // offset fields.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(Constant.AccessToken, UserDetails.AccessToken),
                        new KeyValuePair<string, string>(ApiGetSet.GetKey, ApiGetSet.PostPageActions),
                        new KeyValuePair<string, string>(Constant.Type, "not_in_page_members"),
                        new KeyValuePair<string, string>("page_id", pageId),
                    });

                    var response = await ListUtils.HttpClient!.Value.PostAsync(ApiGetSet.PostModeOrderApi + UserDetails.AccessToken, formContent);
                    var stringHtml = await response.Content.ReadAsStringAsync();
                    // The reply parses as GetNotInPageMembersObject. Failures are logged under
                    // PageNotInPageMembers.
                    var objectError = JsonConvert.DeserializeObject<GetNotInPageMembersObject>(stringHtml);
                    if (objectError?.ApiStatus is 200)
                    {
                        return (200, objectError);
                    }
                    
                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(stringHtml);
                    await RequestsAsync.Global.RequestErrorInfo(formContent, stringHtml, "PageNotInPageMembers").ConfigureAwait(false);

                    return (400, errorObject);
                }
                catch (Exception e)
                {
                    await RequestsAsync.Global.RequestErrorInfo(null, "", "PageNotInPageMembers", 62).ConfigureAwait(false);
                    return (404, "Stop, you have nothing here. Message: " + e.Message);
                }
            }
            
            //######### Delete Page #########
            //page_id >> ID for the page
            //password >> Your Password
            public static async Task<(int Code, object ObjectResult)> DeletePageAsync(string pageId, string password)
            {
                try
                {
                    if (!UserDetails.IsLogin)
                        return (403, ApiFunctionsJava.GetText(Resource.String.Lbl_Please_Login));

                    if (string.IsNullOrEmpty(UserDetails.AccessToken))
                        return (404, ApiFunctionsJava.GetText(Resource.String.Lbl_No_Data_acess_token));

                    // Only pageId is checked. The password is posted as given even when empty, and
                    // a rejection by the server comes back as 400 with the parsed ErrorObject.
                    if (string.IsNullOrEmpty(pageId))
                        return (405, Application.Context.GetText(Resource.String.Lbl_Something_went_wrong));

                    // The type delete is sent with the page id and the password in the same form.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(Constant.AccessToken, UserDetails.AccessToken),
                        new KeyValuePair<string, string>(ApiGetSet.GetKey, ApiGetSet.PostPageActions),
                        new KeyValuePair<string, string>(Constant.Type, "delete"),
                        new KeyValuePair<string, string>("page_id", pageId),
                        new KeyValuePair<string, string>("password", password),
                    });

                    var response = await ListUtils.HttpClient!.Value.PostAsync(ApiGetSet.PostModeOrderApi + UserDetails.AccessToken, formContent);
                    var stringHtml = await response.Content.ReadAsStringAsync();
                    var objectError = JsonConvert.DeserializeObject<DeletePageObject>(stringHtml);
                    if (objectError?.ApiStatus is 200)
                    {
                        return (200, objectError);
                    }
                    
                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(stringHtml);
                    await RequestsAsync.Global.RequestErrorInfo(formContent, stringHtml, "DeletePage").ConfigureAwait(false);

                    return (400, errorObject);
                }
                catch (Exception e)
                {
                    await RequestsAsync.Global.RequestErrorInfo(null, "", "DeletePage", 62).ConfigureAwait(false);
                    return (404, "Stop, you have nothing here. Message: " + e.Message);
                }
            }
            
            //######### Add To Page #########
            //page_id >> ID for the page
            //user_id >> ID for the user to be added
            public static async Task<(int Code, object ObjectResult)> PageAddAsync(string pageId, string userId)
            {
                try
                {
                    if (!UserDetails.IsLogin)
                        return (403, ApiFunctionsJava.GetText(Resource.String.Lbl_Please_Login));

                    if (string.IsNullOrEmpty(UserDetails.AccessToken))
                        return (404, ApiFunctionsJava.GetText(Resource.String.Lbl_No_Data_acess_token));

                    // Both ids must be non-empty, or the method returns 405 without posting.
                    if (string.IsNullOrEmpty(pageId) || string.IsNullOrEmpty(userId))
                        return (405, Application.Context.GetText(Resource.String.Lbl_Something_went_wrong));

                    // The single userId is sent under the plural key user_ids with the type add.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(Constant.AccessToken, UserDetails.AccessToken),
                        new KeyValuePair<string, string>(ApiGetSet.GetKey, ApiGetSet.PostPageActions),
                        new KeyValuePair<string, string>(Constant.Type, "add"),
                        new KeyValuePair<string, string>("page_id", pageId),
                        new KeyValuePair<string, string>("user_ids", userId),
                    });

                    var response = await ListUtils.HttpClient!.Value.PostAsync(ApiGetSet.PostModeOrderApi + UserDetails.AccessToken, formContent);
                    var stringHtml = await response.Content.ReadAsStringAsync();
                    var objectError = JsonConvert.DeserializeObject<AddPageObject>(stringHtml);
                    if (objectError?.ApiStatus is 200)
                    {
                        return (200, objectError);
                    }
                    
                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(stringHtml);
                    await RequestsAsync.Global.RequestErrorInfo(formContent, stringHtml, "PageAdd").ConfigureAwait(false);

                    return (400, errorObject);
                }
                catch (Exception e)
                {
                    await RequestsAsync.Global.RequestErrorInfo(null, "", "PageAdd", 62).ConfigureAwait(false);
                    return (404, "Stop, you have nothing here. Message: " + e.Message);
                }
            }
            
            //######### Make Page Admin #########
            //page_id >> ID for the page
            //user_id >> ID for the user to be granted admin rights
            public static async Task<(int Code, object ObjectResult)> MakePageAdminAsync(string pageId, string userId)
            {
                try
                {
                    if (!UserDetails.IsLogin)
                        return (403, ApiFunctionsJava.GetText(Resource.String.Lbl_Please_Login));

                    if (string.IsNullOrEmpty(UserDetails.AccessToken))
                        return (404, ApiFunctionsJava.GetText(Resource.String.Lbl_No_Data_acess_token));

                    if (string.IsNullOrEmpty(pageId) || string.IsNullOrEmpty(userId))
                        return (405, Application.Context.GetText(Resource.String.Lbl_Something_went_wrong));

                    // The type update_admin is sent with the target user's id under user_id. The
                    // reply parses as MakePageAdminObject.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(Constant.AccessToken, UserDetails.AccessToken),
                        new KeyValuePair<string, string>(ApiGetSet.GetKey, ApiGetSet.PostPageActions),
                        new KeyValuePair<string, string>(Constant.Type, "update_admin"),
                        new KeyValuePair<string, string>("page_id", pageId),
                        new KeyValuePair<string, string>("user_id", userId),
                    });

                    var response = await ListUtils.HttpClient!.Value.PostAsync(ApiGetSet.PostModeOrderApi + UserDetails.AccessToken, formContent);
                    var stringHtml = await response.Content.ReadAsStringAsync();
                    var objectError = JsonConvert.DeserializeObject<MakePageAdminObject>(stringHtml);
                    if (objectError?.ApiStatus is 200)
                    {
                        return (200, objectError);
                    }
                    
                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(stringHtml);
                    await RequestsAsync.Global.RequestErrorInfo(formContent, stringHtml, "MakePageAdmin").ConfigureAwait(false);

                    return (400, errorObject);
                }
                catch (Exception e)
                {
                    await RequestsAsync.Global.RequestErrorInfo(null, "", "MakePageAdmin", 62).ConfigureAwait(false);
                    return (404, "Stop, you have nothing here. Message: " + e.Message);
                }
            }
            
            //######### Get My Pages #########
            //offset >> default = 0
            //limit >> How many data you want return default = 20
            //[mine]>> if set to 1 it will return pages created by admin only
            public static async Task<(int Code, object ObjectResult)> GetMyPagesAsync(string offset, string limit)
            {
                try
                {
                    // No paging argument is validated here. offset and limit pass through as the
                    // caller gives them.
                    if (!UserDetails.IsLogin)
                        return (403, ApiFunctionsJava.GetText(Resource.String.Lbl_Please_Login));

                    if (string.IsNullOrEmpty(UserDetails.AccessToken))
                        return (404, ApiFunctionsJava.GetText(Resource.String.Lbl_No_Data_acess_token));

                    // The action is GetPages rather than PostPageActions, and mine is fixed at 1
                    // on every call.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(Constant.AccessToken, UserDetails.AccessToken),
                        new KeyValuePair<string, string>(ApiGetSet.GetKey, ApiGetSet.GetPages),
                        new KeyValuePair<string, string>(Constant.OffSet, offset),
                        new KeyValuePair<string, string>(Constant.Limit, limit),
                        new KeyValuePair<string, string>("mine", "1"),
                    });

                    var response = await ListUtils.HttpClient!.Value.PostAsync(ApiGetSet.PostModeOrderApi + UserDetails.AccessToken, formContent);
                    var stringHtml = await response.Content.ReadAsStringAsync();
                    var objectError = JsonConvert.DeserializeObject<MyPagesObject>(stringHtml);
                    if (objectError?.ApiStatus is 200)
                    {
                        return (200, objectError);
                    }
                    
                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(stringHtml);
                    await RequestsAsync.Global.RequestErrorInfo(formContent, stringHtml, "GetMyPages").ConfigureAwait(false);

                    return (400, errorObject);
                }
                catch (Exception e)
                {
                    await RequestsAsync.Global.RequestErrorInfo(null, "", "GetMyPages", 62).ConfigureAwait(false);
                    return (404, "Stop, you have nothing here. Message: " + e.Message);
                }
            }
            
            //######### Get Liked Pages #########
            //user_id >> ID for the user
            //offset >> default = 0
            //limit >> How many data you want return default = 20
            public static async Task<(int Code, object ObjectResult)> GetLikedPagesAsync(string userId, string offset, string limit)
            {
                try
                {
                    if (!UserDetails.IsLogin)
                        return (403, ApiFunctionsJava.GetText(Resource.String.Lbl_Please_Login));

                    if (string.IsNullOrEmpty(UserDetails.AccessToken))
                        return (404, ApiFunctionsJava.GetText(Resource.String.Lbl_No_Data_acess_token));

                    // userId can be any user's id and is checked only for emptiness. The paging
                    // values are not checked.
                    if (string.IsNullOrEmpty(userId))
                        return (405, Application.Context.GetText(Resource.String.Lbl_Something_went_wrong));

                    // The action is GetLikedPages, and the user id is sent with the limit and
                    // offset keys.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(Constant.AccessToken, UserDetails.AccessToken),
                        new KeyValuePair<string, string>(ApiGetSet.GetKey, ApiGetSet.GetLikedPages),
                        new KeyValuePair<string, string>("user_id", userId),
                        new KeyValuePair<string, string>(Constant.Limit, limit),
                        new KeyValuePair<string, string>(Constant.OffSet, offset),
                    });

                    var response = await ListUtils.HttpClient!.Value.PostAsync(ApiGetSet.PostModeOrderApi + UserDetails.AccessToken, formContent);
                    var stringHtml = await response.Content.ReadAsStringAsync();
                    var objectError = JsonConvert.DeserializeObject<LikedPagesObject>(stringHtml);
                    if (objectError?.ApiStatus is 200)
                    {
                        return (200, objectError);
                    }
                    
                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(stringHtml);
                    await RequestsAsync.Global.RequestErrorInfo(formContent, stringHtml, "GetLikedPages").ConfigureAwait(false);

                    return (400, errorObject);
                }
                catch (Exception e)
                {
                    await RequestsAsync.Global.RequestErrorInfo(null, "", "GetLikedPages", 62).ConfigureAwait(false);
                    return (404, "Stop, you have nothing here. Message: " + e.Message);
                }
            }
            
            //######### Report Page #########
            //page_id >> ID for the page
            //text >> Text to add to the report
            public static async Task<(int Code, object ObjectResult)> ReportPageAsync(string pageId, string text)
            {
                try
                {
                    if (!UserDetails.IsLogin)
                        return (403, ApiFunctionsJava.GetText(Resource.String.Lbl_Please_Login));

                    if (string.IsNullOrEmpty(UserDetails.AccessToken))
                        return (404, ApiFunctionsJava.GetText(Resource.String.Lbl_No_Data_acess_token));

                    // Both pageId and the report text must be non-empty.
                    if (string.IsNullOrEmpty(pageId) || string.IsNullOrEmpty(text))
                        return (405, Application.Context.GetText(Resource.String.Lbl_Something_went_wrong));

                    // The report text goes under message, with the type report.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(Constant.AccessToken, UserDetails.AccessToken),
                        new KeyValuePair<string, string>(ApiGetSet.GetKey, ApiGetSet.PostPageActions),
                        new KeyValuePair<string, string>(Constant.Type, "report"),
                        new KeyValuePair<string, string>("page_id", pageId),
                        new KeyValuePair<string, string>("message", text),
                    });

                    var response = await ListUtils.HttpClient!.Value.PostAsync(ApiGetSet.PostModeOrderApi + UserDetails.AccessToken, formContent);
                    var stringHtml = await response.Content.ReadAsStringAsync();
                    var objectError = JsonConvert.DeserializeObject<ReportAndRatePageObject>(stringHtml);
                    if (objectError?.ApiStatus is 200)
                    {
                        return (200, objectError);
                    }
                    
                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(stringHtml);
                    await RequestsAsync.Global.RequestErrorInfo(formContent, stringHtml, "ReportPage").ConfigureAwait(false);

                    return (400, errorObject);
                }
                catch (Exception e)
                {
                    await RequestsAsync.Global.RequestErrorInfo(null, "", "ReportPage", 62).ConfigureAwait(false);
                    return (404, "Stop, you have nothing here. Message: " + e.Message);
                }
            }
            
            //######### Get Boosted Pages #########
            public static async Task<(int Code, object ObjectResult)> GetBoostedPagesAsync()
            {
                try
                {
                    if (!UserDetails.IsLogin)
                        return (403, ApiFunctionsJava.GetText(Resource.String.Lbl_Please_Login));

                    if (string.IsNullOrEmpty(UserDetails.AccessToken))
                        return (404, ApiFunctionsJava.GetText(Resource.String.Lbl_No_Data_acess_token));

                    // Only the token and the action key are sent. There are no paging or filter
                    // fields, so the reply contains whatever GetBoostedPages returns.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(Constant.AccessToken, UserDetails.AccessToken),
                        new KeyValuePair<string, string>(ApiGetSet.GetKey, ApiGetSet.GetBoostedPages),
                    });

                    var response = await ListUtils.HttpClient!.Value.PostAsync(ApiGetSet.PostModeOrderApi + UserDetails.AccessToken, formContent);
                    var stringHtml = await response.Content.ReadAsStringAsync();
                    // The reply parses as GetBoostedPagesObject. Failures are logged under
                    // GetBoostedPages.
                    var objectError = JsonConvert.DeserializeObject<GetBoostedPagesObject>(stringHtml);
                    if (objectError?.ApiStatus is 200)
                    {
                        return (200, objectError);
                    }
                    
                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(stringHtml);
                    await RequestsAsync.Global.RequestErrorInfo(formContent, stringHtml, "GetBoostedPages").ConfigureAwait(false);

                    return (400, errorObject);
                }
                catch (Exception e)
                {
                    await RequestsAsync.Global.RequestErrorInfo(null, "", "GetBoostedPages", 62).ConfigureAwait(false);
                    return (404, "Stop, you have nothing here. Message: " + e.Message);
                }
            }
            
            //######### Get Recommended Pages #########
            //limit >> How many data you want return default = 20
            //offset >> default = 0
            public static async Task<(int Code, object ObjectResult)> GetRecommendedPagesAsync(string limit, string offset)
            {
                try
                {
                    if (!UserDetails.IsLogin)
                        return (403, ApiFunctionsJava.GetText(Resource.String.Lbl_Please_Login));

                    if (string.IsNullOrEmpty(UserDetails.AccessToken))
                        return (404, ApiFunctionsJava.GetText(Resource.String.Lbl_No_Data_acess_token));

                    // The parameter order is limit then offset, the reverse of GetMyPagesAsync, so
                    // a positional call must follow each method's own signature.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(Constant.AccessToken, UserDetails.AccessToken),
                        new KeyValuePair<string, string>(ApiGetSet.GetKey, ApiGetSet.GetRecommendedPages),
                        new KeyValuePair<string, string>(Constant.Limit, limit),
                        new KeyValuePair<string, string>(Constant.OffSet, offset),
                    });

                    var response = await ListUtils.HttpClient!.Value.PostAsync(ApiGetSet.PostModeOrderApi + UserDetails.AccessToken, formContent);
                    var stringHtml = await response.Content.ReadAsStringAsync();
                    var objectError = JsonConvert.DeserializeObject<GetRecommendedPagesObject>(stringHtml);
                    if (objectError?.ApiStatus is 200)
                    {
                        return (200, objectError);
                    }
                    
                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(stringHtml);
                    await RequestsAsync.Global.RequestErrorInfo(formContent, stringHtml, "GetRecommendedPages").ConfigureAwait(false);

                    return (400, errorObject);
                }
                catch (Exception e)
                {
                    await RequestsAsync.Global.RequestErrorInfo(null, "", "GetRecommendedPages", 62).ConfigureAwait(false);
                    return (404, "Stop, you have nothing here. Message: " + e.Message);
                }
            }
            
            //######### Get Pages By Category #########
            //category >> The category name to filter result
            //limit >> How many data you want return default = 20
            //offset >> default = 0
            public static async Task<(int Code, object ObjectResult)> GetPagesByCategoryAsync(string category, string limit, string offset)
            {
                try
                {
                    if (!UserDetails.IsLogin)
                        return (403, ApiFunctionsJava.GetText(Resource.String.Lbl_Please_Login));

                    if (string.IsNullOrEmpty(UserDetails.AccessToken))
                        return (404, ApiFunctionsJava.GetText(Resource.String.Lbl_No_Data_acess_token));

                    // The category text is required and is sent under category unchanged.
                    if (string.IsNullOrEmpty(category))
                        return (405, Application.Context.GetText(Resource.String.Lbl_Something_went_wrong));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(Constant.AccessToken, UserDetails.AccessToken),
                        new KeyValuePair<string, string>(ApiGetSet.GetKey, ApiGetSet.GetPagesByCategory),
                        new KeyValuePair<string, string>("category", category),
                        new KeyValuePair<string, string>(Constant.Limit, limit),
                        new KeyValuePair<string, string>(Constant.OffSet, offset),
                    });

                    var response = await ListUtils.HttpClient!.Value.PostAsync(ApiGetSet.PostModeOrderApi + UserDetails.AccessToken, formContent);
                    var stringHtml = await response.Content.ReadAsStringAsync();
                    // The reply parses as PagesByCategoryObject. Success still depends only on
                    // ApiStatus 200.
                    var objectError = JsonConvert.DeserializeObject<PagesByCategoryObject>(stringHtml);
                    if (objectError?.ApiStatus is 200)
                    {
                        return (200, objectError);
                    }
                    
                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(stringHtml);
                    await RequestsAsync.Global.RequestErrorInfo(formContent, stringHtml, "GetPagesByCategory").ConfigureAwait(false);

                    return (400, errorObject);
                }
                catch (Exception e)
                {
                    await RequestsAsync.Global.RequestErrorInfo(null, "", "GetPagesByCategory", 62).ConfigureAwait(false);
                    return (404, "Stop, you have nothing here. Message: " + e.Message);
                }
            }
            
            //######### Get Invites #########
            //limit >> How many data you want return default = 20
            //offset >> default = 0
            public static async Task<(int Code, object ObjectResult)> GetInvitesAsync(string limit = "20", string offset = "0")
            {
                try
                {
                    // With its defaults of limit 20 and offset 0, a call with no arguments asks
                    // for the first 20 entries.
                    if (!UserDetails.IsLogin)
                        return (403, ApiFunctionsJava.GetText(Resource.String.Lbl_Please_Login));

                    if (string.IsNullOrEmpty(UserDetails.AccessToken))
                        return (404, ApiFunctionsJava.GetText(Resource.String.Lbl_No_Data_acess_token));

                    // The action is GetNotInPage and the reply type is NotInPageObject. No page id
                    // is sent, so the request concerns the logged-in user only.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(Constant.AccessToken, UserDetails.AccessToken),
                        new KeyValuePair<string, string>(ApiGetSet.GetKey, ApiGetSet.GetNotInPage),
                        new KeyValuePair<string, string>(Constant.Limit, limit),
                        new KeyValuePair<string, string>(Constant.OffSet, offset),
                    });

                    var response = await ListUtils.HttpClient!.Value.PostAsync(ApiGetSet.PostModeOrderApi + UserDetails.AccessToken, formContent);
                    var stringHtml = await response.Content.ReadAsStringAsync();
                    var objectError = JsonConvert.DeserializeObject<NotInPageObject>(stringHtml);
                    if (objectError?.ApiStatus is 200)
                    {
                        return (200, objectError);
                    }
                    
                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(stringHtml);
                    await RequestsAsync.Global.RequestErrorInfo(formContent, stringHtml, "GetNotInPage").ConfigureAwait(false);

                    return (400, errorObject);
                }
                catch (Exception e)
                {
                    // Exceptions are logged under GetNotInPage with a null form and return 404,
                    // like every other catch in this file.
                    await RequestsAsync.Global.RequestErrorInfo(null, "", "GetNotInPage", 62).ConfigureAwait(false);
                    return (404, "Stop, you have nothing here. Message: " + e.Message);
                }
            }
        }
    }
}
