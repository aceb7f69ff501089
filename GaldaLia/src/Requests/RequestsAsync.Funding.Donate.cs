/*
 * Funding requests: donating to a post, sending a message on a fund, and fetching a fund by id.
 * All three post form-encoded fields to the same WRequest endpoint with Current.AccessToken
 * appended. Each first checks ApiTraceLogger.LicenseState and the stored token, then retries
 * through ApiResponseParser.ExecuteWithRetry with a count of 4. InitializeBriteRio and
 * FundingParameters are aliases, declared in the usings, for InitializeWoWonder and
 * FundingContext. Exceptions map to (404, message) with no prefix, unlike the Event methods.
 */
using System.Net.Http;
using System;
using GaldaLia.Classes.Funding;
using InitializeBriteRio = GaldaLia.InitializeWoWonder;
using FundingParameters = GaldaLia.Requests.FundingContext;
using Newtonsoft.Json;
using System.Collections.Generic;
using GaldaLia.Classes.Global;
using InAppBilling.InAppCore;
using System.Threading.Tasks;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Funding
        {
            /// <summary>
            /// Builds the donation form (post_id, notification_price, email and the token fields)
            /// and leaves interpretation to FundingContext. The response is stored on that object,
            /// and HandleResponseAsync runs on the thread pool to produce the (code, object) pair.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> FetchDonateFundingAsync(string postId, string notificationPrice, string Email)
            {
                try
                {
                    // Created before the guards so it is in scope for the whole try block; it
                    // receives data only once the response arrives.
                    var fundingParameters = new FundingParameters();

                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(Resource.String.Lbl_No_Internet_Connection));

                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(Resource.String.Lbl_Error_Exception));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("server_key", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("post_id", postId),
                        new KeyValuePair<string, string>("notification_price", notificationPrice),
                        new KeyValuePair<string, string>("email", Email),
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.WRequest + Current.AccessToken, formContent), 4);
                    // HandleResponseAsync is invoked with no arguments, so the response has to be
                    // assigned before Task.Run starts it.
                    fundingParameters.Response = response;

                    return await Task.Run<(int, object)>(fundingParameters.HandleResponseAsync);
                }
                catch (Exception e)
                {
                    // Exceptions are logged under "fund_raising". The caller gets only the bare
                    // message, and must tell it apart from a successful result by the 404 code.
                    ApiTraceLogger.LogException(e, "fund_raising");
                    return (404, e.Message);
                }
            }

            /// <summary>
            /// Posts fund_id and text. A server status of 200 yields (200, MessageObject); anything
            /// else yields (400, ErrorObject) after tracing under "funding".
            /// </summary>
            public static async Task<(int apiStatus, object respond)> SendFundingMessageAsync(string fundId, string text)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(Resource.String.Lbl_No_Internet_Connection));

                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(Resource.String.Lbl_Error_Exception));

                    var formContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("user_id", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("server_key", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("fund_id", fundId),
                        new KeyValuePair<string, string>("text", text),
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.WRequest + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();

                    // A null deserialization result, for example from an empty body, fails the
                    // status test and takes the error branch. The ErrorObject may then be null
                    // too, and the null-forgiving operator below only silences the compiler
                    // warning.
                    var dataObject = JsonConvert.DeserializeObject<MessageObject>(respond);
                    if (dataObject?.Status == 200)
                    {
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(Resource.String.Lbl_No_Internet_Connection));

                        return (200, dataObject);
                    }
                    else
                    {
                        var errorObject = JsonConvert.DeserializeObject<ErrorObject>(respond);
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "funding");

                        return (400, errorObject!);
                    }

                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "funding");
                    return (404, e.Message);
                }
            }

            /// <summary>
            /// Follows the same flow as SendFundingMessageAsync but sends only fund_id, reads the
            /// reply as GetFundingByIdObject, and traces failures under "get_fund_by_id".
            /// </summary>
            public static async Task<(int apiStatus, object respond)> FetchFundingByIDAsync(string fundId)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(Resource.String.Lbl_No_Internet_Connection));

                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(Resource.String.Lbl_Error_Exception));

                    var formContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("user_id", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("server_key", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("fund_id", fundId),
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.WRequest + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();

                    var dataObject = JsonConvert.DeserializeObject<GetFundingByIdObject>(respond);
                    if (dataObject?.Status == 200)
                    {
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(InitializeBriteRio.ApiUtilities.BinaryD(Resource.String.Lbl_No_Internet_Connection));

                        return (200, dataObject);
                    }
                    else
                    {
                        var errorObject = JsonConvert.DeserializeObject<ErrorObject>(respond);
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "get_fund_by_id");

                        return (400, errorObject!);
                    }

                }
                catch (Exception e)
                {
                    // Any exception, including a failed guard check or invalid JSON, is logged
                    // with the "get_fund_by_id" tag and returned as (404, message).
                    ApiTraceLogger.LogException(e, "get_fund_by_id");
                    return (404, e.Message);
                }
            }
        }
    }
}
