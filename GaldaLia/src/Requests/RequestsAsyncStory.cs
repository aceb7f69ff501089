/*
 * Story requests that post a form with the access token, story id and user id to an endpoint,
 * using a retry wrapper. A reply whose Status is 200 returns code 200 with the typed object. Any
 * other reply is parsed as an ErrorObject, the form and reply are passed to ApiTraceLogger, and
 * code 400 is returned. Failed preconditions and any thrown error return code 404 with a message
 * string, so callers must check the code before casting the result.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Story;
using static GaldaLia.InitializeWoWonder;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Story
        {
            //Get User Story
            //=======================================================
            public static async Task<(int respondCode, object result)> GetUserStories(string storyId, string userId)
            {
                try
                {
                    // These precondition checks throw, and the catch below turns that into a 404
                    // result, so no request is sent.
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(ApiUtilities.BinaryD(R.String_NoConnection));

                    if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(ApiUtilities.BinaryD(R.String_Message_Empty_AccessToken));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("story_id", storyId),
                        new KeyValuePair<string, string>("user_id", userId),
                    });

                    // ExecuteWithRetry gets a retry count of 4 and a lambda that starts a new
                    // PostAsync on each call while reusing the same form content.
                    // Current.AccessToken is appended to the endpoint URL.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.UserStories + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();

                    var draft = JsonConvert.DeserializeObject<GetUserStoriesObject>(respond);
                    // The null-conditional sends both an empty or "null" reply and a non-200
                    // Status to the error path.
                    if (draft?.Status == 200)
                    {
                        return (200, draft);
                    }

                    // If the reply is not valid JSON, this throws and the method ends in the catch
                    // with 404 instead of 400.
                    var errors = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, nameof(GetUserStories));

                    // On this path the result is an ErrorObject. It is a GetUserStoriesObject only
                    // when the code is 200.
                    return (400, errors);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, nameof(GetUserStories), nameof(Story), 185);
                    // The result here is a string: a fixed message followed by the exception
                    // message.
                    return (404, R.String_Message_Spam + e.Message);
                }
            }

            //Delete User Story
            //=======================================================
            public static async Task<(int respondCode, object result)> DeleteUserStory(string storyId, string userId)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(ApiUtilities.BinaryD(R.String_NoConnection));

                    if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(ApiUtilities.BinaryD(R.String_Message_Empty_AccessToken));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("access_token", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("story_id", storyId),
                        new KeyValuePair<string, string>("user_id", userId),
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.DeleteUserStory + Current.AccessToken, formContent), 4);
                    var respond = await response.Content.ReadAsStringAsync();

                    // Same flow as GetUserStories, but a successful reply is read as a
                    // MessageObject, so the result is a MessageObject when the code is 200.
                    var draft = JsonConvert.DeserializeObject<MessageObject>(respond);
                    if (draft?.Status == 200)
                    {
                        return (200, draft);
                    }

                    var errors = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    // The form and the raw reply are sent to ApiTraceLogger before the parsed
                    // error is returned.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, nameof(DeleteUserStory));

                    return (400, errors);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, nameof(DeleteUserStory), nameof(Story), 294);
                    return (404, R.String_Message_Spam + e.Message);
                }
            }
        }
    }
}
