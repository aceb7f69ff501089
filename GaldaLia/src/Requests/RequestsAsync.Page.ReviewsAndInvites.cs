/*
 * Fetches a page's reviews and the people who can be invited to like a page, either as a paged
 * list or by a name search. Each method checks the login state and the stored access token. It
 * then posts a URL-encoded form with access_token and id, and hands the post to ExecuteWithRetry.
 * ReviewsPage parses the body directly and logs failures. The two invite methods branch on the
 * HTTP status code first, and return the reason phrase with 404 on a non-success code without
 * reading the body or logging. A thrown error comes back as 404 with the bare exception message.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Page;

namespace GaldaLia.Requests;

public static partial class RequestsAsync
{
    public static partial class Page
    {
        //Get Reviews page
        //#############
        public static async Task<(int apiStatus, object respond)> ReviewsPage(string pageId, string limit, string offset)
        {
            try
            {
                // This file gates on IsLoggedIn, where the neighbouring request files read
                // IsValid. Either failure throws into the catch and returns 404.
                if (!ApiTraceLogger.LicenseState.IsLoggedIn) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ErrorHandlers.Accesstoken_is_empty));
                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ErrorHandlers.Secret_is_empty));
                
                // limit and offset are sent exactly as the caller passes them, so the caller
                // controls paging. For example, limit 10 with offset 20 goes out as those two
                // strings.
                FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]
                {
	                new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
	                new KeyValuePair<string, string>("id", pageId),
	                new KeyValuePair<string, string>("limit", limit),
	                new KeyValuePair<string, string>("offset", offset)
                });
	            
                // The token is both posted as access_token and appended to the PageRatingsGet URL.
                var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.PageRatingsGet + Current.AccessToken, formContent), 4);
                var respond = await response.Content.ReadAsStringAsync();
                // A non-null ReviewsPageObject with Status 200 is success. Anything else is parsed
                // again as ErrorObject and logged.
                var result = JsonConvert.DeserializeObject<ReviewsPageObject>(respond);
                if (result?.Status == 200)
                    return (200, result);

                var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                // nameof keeps the logged name in step with the method if it is ever renamed.
                await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, nameof(ReviewsPage));

                return (400, error);
            }
            catch (Exception e)
            {
                // Unlike most of the sibling methods, the 404 message here is only e.Message, with
                // no prefix.
                ApiTraceLogger.LogException(e, nameof(ReviewsPage), nameof(Page), 455);
                return (404, e.Message);
            }
        }

        //Get Invite to my page
        //#############
        public static async Task<(int apiStatus, object respond)> GetInviteLikedPage(string pageId, string limit, string offset)
        {
            try
            {
                if (!ApiTraceLogger.LicenseState.IsLoggedIn) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ErrorHandlers.Accesstoken_is_empty));
                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ErrorHandlers.Secret_is_empty));

                // The value page_invite_list is fixed on both invite calls. The endpoint and the
                // remaining fields are what tell the two apart.
                FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]
                {
	                new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
	                new KeyValuePair<string, string>("type", "page_invite_list"),
	                new KeyValuePair<string, string>("id", pageId),
	                new KeyValuePair<string, string>("limit", limit),
	                new KeyValuePair<string, string>("offset", offset)
                });
	            
                var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.PagesInvite + Current.AccessToken, formContent), 4);
                // The status check and the body read run inside Task.Run. ConfigureAwait(false) on
                // the read does not force the continuation back onto a captured context within
                // that task.
                return await Task.Run(async () =>
                {
                    // A non-success HTTP status skips parsing. A success status whose body has a
                    // Status other than 200 returns 400 with the parsed ErrorObject, and neither
                    // case logs the request.
                    switch (response.IsSuccessStatusCode)
                    {
                        case true:
                        {
                            var respond = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                            var result = JsonConvert.DeserializeObject<InviteToLikePageObject>(respond);
                            // The cast to object lets both branches of the conditional produce the
                            // same (int, object) tuple type.
                            return result?.Status == 200 ? (200, (object)result) : (400, JsonConvert.DeserializeObject<ErrorObject>(respond));
                        }
                        default:
                            // On a non-success status, the method returns the HTTP reason phrase
                            // as the respond value with 404. This is the same code the catch uses
                            // for exceptions.
                            return (404, response.ReasonPhrase);
                    }
                });
            }
            catch (Exception e)
            {
                ApiTraceLogger.LogException(e, nameof(GetInviteLikedPage), nameof(Page), 821);
                return (404, e.Message);
            }
        }

        //Get Invite to my page by name
        //#############
        public static async Task<(int apiStatus, object respond)> GetInviteLikedPageByName(string query, string pageId)
        {
            try
            {
                if (!ApiTraceLogger.LicenseState.IsLoggedIn) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ErrorHandlers.Accesstoken_is_empty));
                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ErrorHandlers.Secret_is_empty));

                // The search sends the query under name_or_username and sends no limit or offset
                // fields.
                FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]
                {
	                new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
	                new KeyValuePair<string, string>("type", "page_invite_list"),
	                new KeyValuePair<string, string>("name_or_username", query),
	                new KeyValuePair<string, string>("id", pageId)
                });

	            var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.PagesInviteSearch + Current.AccessToken, formContent), 4);
                return await Task.Run(async () =>
                {
                    switch (response.IsSuccessStatusCode)
                    {
                        case true:
                        {
                            var respond = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                            // Search results parse as LikePageResult, not as the
                            // InviteToLikePageObject that the paged list uses.
                            var result = JsonConvert.DeserializeObject<LikePageResult>(respond);
                            return result?.Status == 200 ? (200, (object)result) : (400, JsonConvert.DeserializeObject<ErrorObject>(respond));
                        }
                        default:
                            return (404, response.ReasonPhrase);
                    }
                });
            }
            catch (Exception e)
            {
                // Exceptions from the gates, the post or the Task.Run body all reach this catch
                // and return 404.
                ApiTraceLogger.LogException(e, nameof(GetInviteLikedPageByName), nameof(Page), 791);
                return (404, e.Message);
            }
        }
    }
}
