/*
 * Part of the Event request group: fetching one event, fetching a filtered event list, and joining
 * an event. Each method checks ApiTraceLogger.LicenseState and the stored access-token setting
 * first. It then posts a form through ApiResponseParser.ExecuteWithRetry to an endpoint with
 * Current.AccessToken appended, and returns a (Code, Result) pair. Code 200 carries the typed
 * reply. Code 400 carries the server's ErrorObject, after the request and reply go to
 * ApiTraceLogger.SendFormUrlEncodedAsync. Code 404 carries "Error: " plus the message of any
 * exception, including the two precondition checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Event;
using GaldaLia.Classes.Global;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync 
    {
        public static partial class Event 
        {
            /// <summary>
            /// Sends postId as the "event_id" field, with the stored token as "hash", to the
            /// GetApiV3Url endpoint, and reads the reply as GetEventByIdObject.
            /// </summary>
            public static async Task<(int Code, object Result)> GetEventByIdProfile(string postId)
            {
                try
                {
                    // Both guards throw rather than return, so the single catch below turns them
                    // into the same 404 result as a network or parse failure.
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Lbl_NoConnectionWithTheServer"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Lbl_Please_check_your_details"));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("hash", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("event_id", postId),
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GetApiV3Url + Current.AccessToken, formContent), 4);
                    string result = await response.Content.ReadAsStringAsync();

                    var json = JsonConvert.DeserializeObject<GetEventByIdObject>(result);
                    // A null deserialization result, for example from an empty body, fails this
                    // test and falls to the error branch. A body that is not valid JSON throws
                    // instead and ends as a 404.
                    if (json?.Status == 200)
                    {
                        return (200, json);
                    }
                    else
                    {
                        var error = JsonConvert.DeserializeObject<ErrorObject>(result);
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, result);
                        return (400, error);
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    return (404, "Error: " + e.Message);
                }
            }

            /// <summary>
            /// Sends eventId as every offset field, so all six offsets carry the same value, then
            /// appends each caller pair. Parsing is left to EventRequestHandler, which runs
            /// ParseAsync on the thread pool. With eventId "25" and extraParameters
            /// {"fetch":"going"}, the body carries six offset fields set to 25 plus fetch=going.
            /// </summary>
            public static async Task<(int Code, object Result)> GetFilteredEvents(string eventId, Dictionary<string, string> extraParameters)
            {
                try
                {
                    var helper = new EventRequestHandler();

                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Lbl_NoConnectionWithTheServer"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Lbl_Please_check_your_details"));

                    var list = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("hash", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("offset", eventId),
                        new KeyValuePair<string, string>("my_offset", eventId),
                        new KeyValuePair<string, string>("going_offset", eventId),
                        new KeyValuePair<string, string>("invited_offset", eventId),
                        new KeyValuePair<string, string>("interested_offset", eventId),
                        new KeyValuePair<string, string>("past_offset", eventId),
                    };
                    // A null extraParameters makes Select throw, which the catch turns into a 404.
                    // A key that repeats a field above is sent as a second entry rather than
                    // replacing it, since the list is not deduplicated.
                    list.AddRange(extraParameters.Select(pair => new KeyValuePair<string, string>(pair.Key, pair.Value)));

                    var formContent = new FormUrlEncodedContent(list);

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GetEventsUrl + Current.AccessToken, formContent), 4);
                    // ParseAsync is called with no arguments, so the response has to be assigned
                    // to the handler before Task.Run starts it.
                    helper.Response = response;

                    return await Task.Run<(int, object)>(helper.ParseAsync);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    return (404, "Error: " + e.Message);
                }
            }

            /// <summary>
            /// Join request: posts the token as "hash" and the event id to GetGoToEventUrl, and
            /// reads the reply as GoToEventObject.
            /// </summary>
            public static async Task<(int Code, object Result)> GoToEvent(string eventId)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Lbl_NoConnectionWithTheServer"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Lbl_Please_check_your_details"));


                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("hash", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("event_id", eventId),
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GetGoToEventUrl + Current.AccessToken, formContent), 4);
                    string result = await response.Content.ReadAsStringAsync();

                    var json = JsonConvert.DeserializeObject<GoToEventObject>(result);
                    // Here Status is compared with the string "200", not the number used by the
                    // other Event methods, so a reply counts as success only when that field
                    // matches the text exactly.
                    if (json?.Status == "200")
                    {
                        return (200, json);
                    }
                    else
                    {
                        var error = JsonConvert.DeserializeObject<ErrorObject>(result);
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, result);
                        return (400, error);
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    return (404, "Error: " + e.Message);
                }
            }
        }
    }
}
