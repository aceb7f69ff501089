/*
 * Sends the current user's interest in one event to UpdateEventUrl. It returns (200,
 * InterestEventObject) when the server status is 200, (400, ErrorObject) otherwise, or (404,
 * "Error - " plus the message) on any exception. Before the 400 is returned, the request and reply
 * are forwarded to ApiTraceLogger with the "/update_event" tag.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Event
        {
            public static async Task<(int respond, object result)> EventInterestedAsync(string id)
            {
                try
                {
                    // Both guards throw into the catch below, so an invalid license state or a
                    // missing stored token ends as a 404, the same as a network failure.
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("No_Internet"));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Language_error"));

                    // Unlike the other Event requests, the token travels as "server_key" rather
                    // than "hash" or "access_token".
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string,string>("server_key",InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string,string>("event_id",id),
                    });

                    var onResult = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.UpdateEventUrl + Current.AccessToken, formContent), 4);

                    var respondString = await onResult.Content.ReadAsStringAsync();

                    var data = JsonConvert.DeserializeObject<GaldaLia.Classes.Event.InterestEventObject >(respondString);
                    if (data?.Status == 200)
                        return (200, data);

                    var respond = JsonConvert.DeserializeObject<ErrorObject>(respondString);

                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respondString, "/update_event");
                     
                    return (400, respond);
                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception, "/update_event", "EventInterestedAsync", 224);
                    return (404, "Error - " + exception.Message);
                }
            }
        }
    }
}
