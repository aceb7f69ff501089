/*
 * Sends two offer requests to the server, each as a form-encoded POST retried through
 * ApiResponseParser.ExecuteWithRetry, and maps every outcome onto a status tuple. Both methods
 * first require a logged-in license state and a non-empty stored access token. They then build the
 * form with the token and a GetKey value naming the server action. A reply is first read as the
 * method's success type and returned with code 200 only when its status is 200; otherwise the same
 * text is read as an ErrorObject, the form and reply are sent to ApiTraceLogger, and 400 is
 * returned. Any thrown exception, including failed checks, network failures and unparsable JSON,
 * ends as 404 with a message string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Offers;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Offers
        {
            //######### Edit Offer #########    
            public static async Task<(int Code, object ObjectResult)> EditOffer(Dictionary<string, string> fields)
            {
                // Both guard failures throw so that the single catch below turns them into the 404
                // result; callers get a tuple, never the exception.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(ApiFunctionsJava.GetText(Resource.String.Lbl_Please_Login));
                    
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(ApiFunctionsJava.GetText(Resource.String.Lbl_No_Data_acess_token));
                    
                    // The token and the GetKey pair come first and the caller's fields are
                    // appended after them. FormUrlEncodedContent encodes every pair, so a key that
                    // is already present is sent twice rather than replaced.
                    var formData = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>(Constant.AccessToken, InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(ApiGetSet.GetKey, Offer.SendMessageOffer),
                    };
                    // A null fields dictionary makes Select throw ArgumentNullException, which
                    // ends in the 404 branch.
                    formData.AddRange(fields.Select(a => new KeyValuePair<string, string>(a.Key, a.Value)));
                    var formContent = new FormUrlEncodedContent(formData);

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.BaseUrl2 + Current.AccessToken, formContent), 4);
                    var stringHtml = await response.Content.ReadAsStringAsync();
                    
                    // Malformed JSON throws here and goes to the catch. An empty body deserializes
                    // to null, and the null-conditional check then sends it down the error path.
                    var objectError = JsonConvert.DeserializeObject<MessageOfferObject>(stringHtml);
                    if (objectError?.Status is 200)
                    {
                        return (200, objectError);
                    }
                    
                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(stringHtml);
                    // The trace upload is awaited before returning, so its time is added to every
                    // failed call.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, stringHtml, "SendMessageOffer");

                    return (400, errorObject);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "SendMessageOffer", "", 180);
                    return (404, "Stop, you have nothing here. Message: " + e.Message);
                }
            }
            
            //#########  fetch_offers #########
            public static async Task<(int Code, object ObjectResult)> FetchOffers(string offset, string limit)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(ApiFunctionsJava.GetText(Resource.String.Lbl_Please_Login));
                    
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(ApiFunctionsJava.GetText(Resource.String.Lbl_No_Data_acess_token));

                    // The offset is sent under Constant.OffSet and the page size under the literal
                    // key "where". For example, offset "0" and limit "10" are posted as strings
                    // with no numeric check.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(Constant.AccessToken, InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(ApiGetSet.GetKey, ApiGetSet.GetMyOffers),
                        new KeyValuePair<string, string>(Constant.OffSet, offset),
                        new KeyValuePair<string, string>("where", limit),
                    });
                    
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.BaseUrl2 + Current.AccessToken, formContent), 4);
                    var stringHtml = await response.Content.ReadAsStringAsync();
                    var objectError = JsonConvert.DeserializeObject<FetchOffersObject>(stringHtml);
                    // This reply type is checked through its ApiStatus member, unlike EditOffer,
                    // which reads Status.
                    if (objectError?.ApiStatus is 200)
                    {
                        return (200, objectError);
                    }
                    
                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(stringHtml);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, stringHtml, "FetchOffers");
                    return (400, errorObject);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "FetchOffers", "", 62);
                    return (404, "Stop, you have nothing here. Message: " + e.Message);
                }
            }
        }
    }
}
