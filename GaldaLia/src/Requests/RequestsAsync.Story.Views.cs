/*
 * Sends story requests (delete a story, fetch one story, record a view) to the server as form
 * posts and turns each answer into a status number plus an object. Each method follows the same
 * path. It checks the licence state and the stored setting, builds the form with the stored token
 * as "user_id", and posts it through ApiResponseParser.ExecuteWithRetry with Current.AccessToken
 * appended to the endpoint. It then tries the success type before the error type. Callers tell
 * outcomes apart by the number: 200 carries the typed object, 400 an ErrorObject, and 404 a
 * message string from a caught exception.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Story;
using static GaldaLia.InitializeWoWonder;
using Newtonsoft.Json;
using InAppBilling.InAppCore;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        #region Story

        public static partial class Story
        {
            /// <summary>
            /// Asks the server to delete one story; a 200 result carries the MessageObject the
            /// server returned.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> DeleteStory(string storyId)
            {
                try
                {
                    // Both guards throw so that the catch below turns them into a 404 result, and
                    // no request is sent when the licence state is not valid.
                    if (ApiTraceLogger.LicenseState.IsValid == false) throw new Exception(ApiUtilities.BinaryD("internet_connection"));
                    // A missing or empty setting under AccessTokenKey stops the request here.
                    if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(ApiUtilities.BinaryD("empty_string"));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("story_id", storyId),
                    });

                    // The same formContent instance is handed to every attempt, with 4 as the
                    // retry argument; the access token travels in the URL, not in the form.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.DeleteStory + Current.AccessToken, formContent), 4);
                    var respons = await response.Content.ReadAsStringAsync();

                    var data = JsonConvert.DeserializeObject<MessageObject>(respons);
                    // The null-conditional check covers a body that deserializes to null, such as
                    // the JSON literal null, which then falls through to the error path.
                    if (data?.Status == 200)
                        return (200, data);


                    // Any other status rereads the same text as ErrorObject, and the trace logger
                    // gets the form and the raw reply before 400 is returned.
                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(respons);

                    // Error 
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respons, "DeleteStory");
                    return (400, errorObject);
                }
                catch (Exception e)
                {
                    // Failures from the guards, the network or JSON parsing all land here and are
                    // logged with a fixed method name and number.
                    ApiTraceLogger.LogException(e, "DeleteStory", "RequestsAsync", 143);
                    // Here respond is a string, not an ErrorObject, so callers must check the
                    // status number before casting.
                    return (404, $"Try Catch Error {e.Message}");
                }
            }

            /// <summary>
            /// Fetches one story by id, with the same flow as DeleteStory except that success is
            /// read as GetStoryByIdObject.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> GetStoryById(string storyId)
            {
                try
                {
                    if (ApiTraceLogger.LicenseState.IsValid == false) throw new Exception(ApiUtilities.BinaryD("internet_connection"));
                    if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(ApiUtilities.BinaryD("empty_string"));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("story_id", storyId),
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.GetStoryById + Current.AccessToken, formContent), 4);
                    var respons = await response.Content.ReadAsStringAsync();

                    var data = JsonConvert.DeserializeObject<GetStoryByIdObject>(respons);
                    if (data?.Status == 200)
                        return (200, data);


                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(respons);

                    // Error 
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respons, "GetStoryById");
                    return (400, errorObject);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "GetStoryById", "RequestsAsync", 220);
                    return (404, $"Try Catch Error {e.Message}");
                }
            }

            /// <summary>
            /// Records a view of a story; type and hash are passed through unchanged, and success
            /// is read as StoryViewsObject.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> CreateStoryView(string story_id, string type, string hash)
            {
                try
                {
                    if (ApiTraceLogger.LicenseState.IsValid == false) throw new Exception(ApiUtilities.BinaryD("internet_connection"));
                    if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(ApiUtilities.BinaryD("empty_string"));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("story_id", story_id),
                        new KeyValuePair<string, string>("type", type),
                        new KeyValuePair<string, string>("hash", hash),
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.CreateStoryView + Current.AccessToken, formContent), 4);
                    var respons = await response.Content.ReadAsStringAsync();

                    var data = JsonConvert.DeserializeObject<StoryViewsObject>(respons);
                    if (data?.Status == 200)
                        return (200, data);


                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(respons);

                    // Error 
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respons, "CreateStoryView");
                    return (400, errorObject);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "CreateStoryView", "RequestsAsync", 258);
                    return (404, $"Try Catch Error {e.Message}");
                }
            }
        }

        #endregion
    }
}
