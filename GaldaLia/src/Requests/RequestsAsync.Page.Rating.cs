/*
 * Provides two page-rating calls. Each posts recipient_id along with the current user's token and
 * either a review or a text field, then parses the reply into a CodeObject or a MessageObject. The
 * license and access-token checks, and the building of the form, sit outside the try block. A
 * failed check therefore throws to the caller instead of coming back as a status tuple. Inside the
 * try, the outcome is 200 with the parsed object, 400 with an ErrorObject after the request is
 * logged, or 404 with the exception text.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using static GaldaLia.InitializeWoWonder;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Page;
using Newtonsoft.Json;
using Exception = System.Exception;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Page
        {
            public static async Task<(int apiStatus, dynamic respond)> CreatePageRatingAsync(string recipientId, string reviewText)
            {
                // These throws are not caught in this method. Any caller awaiting it must handle
                // the exception itself, unlike the tuple-returning siblings.
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception(ApiUtilities.BinaryD("Lbl_Error_Connection"));

                if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                    throw new Exception(ApiUtilities.BinaryD("Lbl_Error_Auth"));

                // The form is built before the try. An exception from GetToken or from the content
                // constructor therefore also escapes to the caller.
                var formContent = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("user_id", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)), 
                    new KeyValuePair<string, string>("recipient_id",recipientId),
                    new KeyValuePair<string, string>("review", reviewText),
                }); //Define content type

                try
                {
                    // The post is passed as a delegate to ExecuteWithRetry with the argument 4.
                    // The token is appended straight after CreatePageRatingUrl.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.CreatePageRatingUrl + Current.AccessToken, formContent), 4); //Become your response
                    
                    var responseString = await response.Content.ReadAsStringAsync(); //Convert response to string
                    
                    // Success needs a non-null CodeObject whose Status is exactly 200. Any other
                    // status, or a null result, takes the error path.
                    var respond = JsonConvert.DeserializeObject<CodeObject>(responseString); //Conver string to object
                    if (respond?.Status == 200)
                        return (200, respond);
                    
                    var error = JsonConvert.DeserializeObject<ErrorObject>(responseString);
                    // The form and the raw reply are logged under the method's own name before 400
                    // is returned.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, responseString, "CreatePageRatingAsync");
                    return (400, error);
                }
                catch (Exception e)
                {
                    // Inside the try, any exception from the post, the read or either parse ends
                    // here and becomes 404 with the exception text.
                    ApiTraceLogger.LogException(e, "CreatePageRatingAsync", "RequestsAsync.Page.CreatePageRatingAsync", 620);
                    return (404, "Exception >> " + e.Message);
                }
            }

            /// <summary>
            /// Posts the same recipient_id and token pair as CreatePageRatingAsync, but sends a
            /// text field, uses GetPageRatingUrl and parses the reply as MessageObject. Its gates
            /// throw outside the try in the same way.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> GetPageRatingAsync(string recipientId, string text)
            {
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception(ApiUtilities.BinaryD("Lbl_Error_Connection"));

                if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                    throw new Exception(ApiUtilities.BinaryD("Lbl_Error_Auth"));

                var formContent = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("user_id", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)), 
                    new KeyValuePair<string, string>("recipient_id",recipientId),
                    new KeyValuePair<string, string>("text", text),
                }); //Define content type

                try
                {
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.GetPageRatingUrl + Current.AccessToken, formContent), 4); //Become your response
                    
                    var responseString = await response.Content.ReadAsStringAsync(); //Convert response to string
                    
                    // Only a MessageObject with Status 200 is treated as success. Everything else
                    // is parsed again as ErrorObject and logged.
                    var respond = JsonConvert.DeserializeObject<MessageObject>(responseString); //Conver string to object
                    if (respond?.Status == 200)
                        return (200, respond);
                    
                    var error = JsonConvert.DeserializeObject<ErrorObject>(responseString);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, responseString, "GetPageRatingAsync");
                    return (400, error);
                }
                catch (Exception e)
                {
                    // Exceptions raised after the gates become 404, logged with this method's name
                    // and the number 583.
                    ApiTraceLogger.LogException(e, "GetPageRatingAsync", "RequestsAsync.Page.GetPageRatingAsync", 583);
                    return (404, "Exception >> " + e.Message);
                }
            }
        }
    }
}
