/*
 * Sends three funding actions to the FundingUrl endpoint as url-encoded forms: inserting a
 * request, editing with fund_type "public", and deleting by id. Each method first checks
 * ApiTraceLogger.LicenseState and that an access token is stored. It then posts through
 * ApiResponseParser.ExecuteWithRetry, with the token appended to the URL and also sent as the
 * access_token field. EditFunding and DeleteFunding return 200 with the parsed object, or 400 with
 * an ErrorObject after logging. Any exception becomes a 404 tuple carrying a localized message.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Android.App;
using InAppBilling.InAppCore;
using Newtonsoft.Json;

namespace GaldaLia.Requests;

public static partial class RequestsAsync
{ 
    public static partial class Funding
    {
        /// <summary>
        /// Unlike the other two methods, this one does not parse the reply itself: it hands the
        /// response to a FundingContext and returns whatever HandleResponseAsync yields.
        /// </summary>
        public static async Task<(int apiStatus, object respond)> InsertFundsRequest(string title, string secMsg)
        {
            try
            {
                var context = new FundingContext();
                // A false state throws inside the try with the no-connection text, so the caller
                // gets a 404 tuple and no request is sent.
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception(Application.Context.GetText(Resource.String.Lbl_CheckYourInternetConnection));
                // The check reads GetSetting, while the form reads the value through GetToken for
                // the same key. An empty or null setting stops the call before any form is built.
                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                    throw new Exception(Application.Context.Resources?.GetString(Resource.String.Lbl_Error_AccessToken));

                var formCont = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                    new KeyValuePair<string, string>("fund_type", "request"),
                    new KeyValuePair<string, string>("title", title),
                    new KeyValuePair<string, string>("message", secMsg),
                });

                // ExecuteWithRetry is given a delegate and the value 4, so each call of the lambda
                // starts a new PostAsync with the same formCont instance.
                var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.FundingUrl + Current.AccessToken, formCont), 4);
                context.Response = response;
                // Response must be assigned before this point because HandleResponseAsync, run on
                // the thread pool by Task.Run, works from the context.
                return await Task.Run(context.HandleResponseAsync);
            }
            catch (Exception e)
            {
                ApiTraceLogger.LogException(e, "InsertFundsRequest", "RequestsAsync.Funding", 53);
                // A 404 here marks a local failure, not an HTTP status; the text joins the generic
                // localized message and e.Message with one space.
                return (404, Application.Context.Resources?.GetString(Resource.String.Lbl_SomeThingWentWrong) + " " + e.Message);
            }
        }

        /// <summary>
        /// Parameter and field names differ: secprice is sent as amount, and secLink is sent as
        /// fundraise_goal.
        /// </summary>
        public static async Task<(int apiStatus, object respond)> EditFunding(string description, string secprice, string title, string secLink)
        {
            try
            {
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception(Application.Context.GetText(Resource.String.Lbl_CheckYourInternetConnection));
                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                    throw new Exception(Application.Context.Resources?.GetString(Resource.String.Lbl_Error_AccessToken));

                var formCont = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                    new KeyValuePair<string, string>("fund_type", "public"),
                    new KeyValuePair<string, string>("description", description),
                    new KeyValuePair<string, string>("amount", secprice),
                    new KeyValuePair<string, string>("title", title),
                    new KeyValuePair<string, string>("fundraise_goal", secLink),
                });

                var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.FundingUrl + Current.AccessToken, formCont), 4);
                // The body is read whatever the HTTP status is, because success is judged only by
                // the Status field inside the JSON.
                var respond = await response.Content.ReadAsStringAsync();

                // An empty body deserializes to null, so data?.Status is null and the error branch
                // runs. Malformed JSON throws and ends in the catch as 404.
                GaldaLia.Classes.Global.MessageObject data = JsonConvert.DeserializeObject<GaldaLia.Classes.Global.MessageObject>(respond);
                if (data?.Status == 200)
                {
                    // The state is checked again after a 200 reply, so a server success still
                    // becomes a 404 tuple if the state is invalid by then.
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(Application.Context.GetText(Resource.String.Lbl_CheckYourInternetConnection));
                    return (200, data);
                }

                // The same text is parsed again as an ErrorObject, which is null for an empty
                // body, so a 400 result may carry null.
                var errorIdObject = JsonConvert.DeserializeObject<GaldaLia.Classes.Global.ErrorObject>(respond);
                await ApiTraceLogger.SendFormUrlEncodedAsync(formCont, respond, "EditFunding");
                return (400, errorIdObject);
            }
            catch (Exception e)
            {
                ApiTraceLogger.LogException(e, "EditFunding", "RequestsAsync.Funding", 218);
                return (404, Application.Context.Resources?.GetString(Resource.String.Lbl_SomeThingWentWrong) + " " + e.Message);
            }
        }

        /// <summary>
        /// Follows the same flow as EditFunding, with fund_type "delete" and the id sent as
        /// fund_id.
        /// </summary>
        public static async Task<(int apiStatus, object respond)> DeleteFunding(string id)
        {
            try
            {
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception(Application.Context.GetText(Resource.String.Lbl_CheckYourInternetConnection));
                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                    throw new Exception(Application.Context.Resources?.GetString(Resource.String.Lbl_Error_AccessToken));

                var formCont = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                    new KeyValuePair<string, string>("fund_type", "delete"),
                    new KeyValuePair<string, string>("fund_id", id),
                });

                var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.FundingUrl + Current.AccessToken, formCont), 4);
                var respond = await response.Content.ReadAsStringAsync();

                GaldaLia.Classes.Global.MessageObject data = JsonConvert.DeserializeObject<GaldaLia.Classes.Global.MessageObject>(respond);
                if (data?.Status == 200)
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(Application.Context.GetText(Resource.String.Lbl_CheckYourInternetConnection));
                    return (200, data);
                }

                var errorIdObject = JsonConvert.DeserializeObject<GaldaLia.Classes.Global.ErrorObject>(respond);
                await ApiTraceLogger.SendFormUrlEncodedAsync(formCont, respond, "DeleteFunding");
                return (400, errorIdObject);
            }
            catch (Exception e)
            {
                ApiTraceLogger.LogException(e, "DeleteFunding", "RequestsAsync.Funding", 309);
                return (404, Application.Context.Resources?.GetString(Resource.String.Lbl_SomeThingWentWrong) + " " + e.Message);
            }
        }
    }
}
