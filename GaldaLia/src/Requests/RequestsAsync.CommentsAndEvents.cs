/*
 * Holds two more comment calls and the event calls: add and delete a comment, and create, list,
 * join, mark interest in and edit an event. Every method runs the same sequence. It checks
 * ApiTraceLogger.LicenseState.IsValid and the stored access-token setting, throwing with a message
 * from ApiUtilities.BinaryD when either check fails. It then builds a FormUrlEncodedContent whose
 * first pair holds the token from GetToken and POSTs it through ApiResponseParser.ExecuteWithRetry
 * to an endpoint URL with Current.AccessToken appended. Finally it tests one field of the JSON
 * reply and returns an object tuple: 200 with a parsed reply, 400 with a parsed error, or 404 with
 * text built from the exception message.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Comment
        {
            public static async Task<(int apiStatus, object respond)> AddCommentAsync(string type, string commentId)
            {
                // Any exception from the guards, the request or JSON parsing is caught below and
                // reported as 404.
                try
                {
                    // The license check runs first, so a failed license never reaches the
                    // token-setting read.
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(""));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(""));

                    // The first pair carries the token from GetToken, and the second carries type
                    // unchanged. The switch may add a third pair.
                    var list = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("s_id", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("", type)
                    };
                    // Only type "Camera" or "File" adds commentId to the form; any other type
                    // leaves it out. Example: ("File", "42") yields three pairs, while ("Text",
                    // "42") yields two.
                    switch (type)
                    {
                        case "Camera": list.Add(new KeyValuePair<string, string>("", commentId)); break;
                        case "File":   list.Add(new KeyValuePair<string, string>("", commentId)); break;
                    }

                    var content = new FormUrlEncodedContent(list);
                    // ExecuteWithRetry gets this lambda and 4. Every call of the lambda posts the
                    // same content object to CommentsUrl with the access token appended.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client
                        .PostAsync(InitializeWoWonder.ApiEndpoints.CommentsUrl + Current.AccessToken, content), 4);
                    var responseString = await response.Content.ReadAsStringAsync();
                    // The reply must parse as a JSON object, or JObject.Parse throws and the
                    // method returns 404. The test reads one top-level field. Because of the ??
                    // fallback, a missing field compares the same as the expected value, so such a
                    // reply is parsed as CodeObject and returned as 200.
                    if ((Newtonsoft.Json.Linq.JObject.Parse(responseString)[""]?.ToString() ?? "") == "")
                    {
                        var data = JsonConvert.DeserializeObject<CodeObject>(responseString);
                        return (200, data);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(responseString);
                    // Only the failure path is traced: the sent form and raw reply go to
                    // SendFormUrlEncodedAsync, here with no label argument.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(content, responseString);
                    return (400, error);
                }
                catch (Exception ex)
                {
                    // LogException gets only the exception, with none of the tags used by the
                    // other comment calls.
                    ApiTraceLogger.LogException(ex);
                    return (404, "" + ex.Message);
                }
            }

            public static async Task<(int apiStatus, object respond)> DeleteCommentAsync(string commentId)
            {
                // Follows the AddCommentAsync flow with a fixed two-pair form: the token, then
                // commentId.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(""));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(""));

                    var content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("", commentId)
                    });
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client
                        .PostAsync(InitializeWoWonder.ApiEndpoints.DeleteCommentUrl + Current.AccessToken, content), 4);
                    var responseString = await response.Content.ReadAsStringAsync();
                    // Same success test as AddCommentAsync. A failing reply is parsed as
                    // MessageObject and, unlike AddCommentAsync, is not traced.
                    if ((Newtonsoft.Json.Linq.JObject.Parse(responseString)[""]?.ToString() ?? "") == "")
                    {
                        var data = JsonConvert.DeserializeObject<CodeObject>(responseString);
                        return (200, data);
                    }

                    var error = JsonConvert.DeserializeObject<MessageObject>(responseString);
                    return (400, error);
                }
                catch (Exception ex)
                {
                    ApiTraceLogger.LogException(ex);
                    return (404, "" + ex.Message);
                }
            }
        }

        public static partial class Event
        {
            public static async Task<(int apiStatus, object respond)> CreateEventAsync(string eventName, string eventLocation, string eventDescription, string eventStartDate, string eventEndDate, string eventStartTime, string eventEndTime, string filePath)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(""));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(""));

                    // The pair order is token, name, location, description, start date, end date,
                    // start time, end time. Values go out exactly as given, with no date or time
                    // parsing here.
                    var list = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("", eventName),
                        new KeyValuePair<string, string>("", eventLocation),
                        new KeyValuePair<string, string>("", eventDescription),
                        new KeyValuePair<string, string>("", eventStartDate),
                        new KeyValuePair<string, string>("", eventEndDate),
                        new KeyValuePair<string, string>("", eventStartTime),
                        new KeyValuePair<string, string>("", eventEndTime)
                    };

                    var content = new FormUrlEncodedContent(list);
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client
                        .PostAsync(InitializeWoWonder.ApiEndpoints.CreateEventUrl + Current.AccessToken, content), 4);
                    var responseString = await response.Content.ReadAsStringAsync();
                    // Success returns a CodeObject. Failure returns a MessageObject, and the
                    // failed form is not traced.
                    if ((Newtonsoft.Json.Linq.JObject.Parse(responseString)[""]?.ToString() ?? "") == "")
                    {
                        var data = JsonConvert.DeserializeObject<CodeObject>(responseString);
                        return (200, data);
                    }

                    var error = JsonConvert.DeserializeObject<MessageObject>(responseString);
                    return (400, error);
                }
                catch (Exception ex)
                {
                    ApiTraceLogger.LogException(ex);
                    return (404, "" + ex.Message);
                }
            }

            /// <summary>
            /// limit defaults to "10" and is sent as text, while dict supplies any further pairs.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> GetEventsAsync(Dictionary<string, string> dict, string limit = "10")
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(""));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(""));

                    var list = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("", limit)
                    };
                    // dict's pairs are appended after the token and limit, in the order the
                    // dictionary enumerates them. A null dict throws here, and the method returns
                    // 404. An empty dict just leaves the two base pairs. Example: dict {offset:
                    // "30"} with the default limit gives three pairs: token, "10", then offset=30.
                    list.AddRange(dict);

                    var content = new FormUrlEncodedContent(list);
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client
                        .PostAsync(InitializeWoWonder.ApiEndpoints.GetEventsUrl + Current.AccessToken, content), 4);
                    var responseString = await response.Content.ReadAsStringAsync();
                    // Same one-field success test as the comment calls. Success is parsed as
                    // CodeObject, and failure as MessageObject without tracing.
                    if ((Newtonsoft.Json.Linq.JObject.Parse(responseString)[""]?.ToString() ?? "") == "")
                    {
                        var data = JsonConvert.DeserializeObject<CodeObject>(responseString);
                        return (200, data);
                    }

                    var error = JsonConvert.DeserializeObject<MessageObject>(responseString);
                    return (400, error);
                }
                catch (Exception ex)
                {
                    ApiTraceLogger.LogException(ex);
                    return (404, "" + ex.Message);
                }
            }

            public static async Task<(int apiStatus, object respond)> GoToEventAsync(string eventId)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(""));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(""));

                    // Only the token and eventId are sent, the same two-pair shape used by
                    // InterestEventAsync.
                    var content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("", eventId)
                    });
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client
                        .PostAsync(InitializeWoWonder.ApiEndpoints.GoToEventUrl + Current.AccessToken, content), 4);
                    var responseString = await response.Content.ReadAsStringAsync();
                    // Every other method in this group parses success as CodeObject, but here a
                    // passing reply becomes a MessageObject. A failing reply becomes an
                    // ErrorObject and is then traced.
                    if ((Newtonsoft.Json.Linq.JObject.Parse(responseString)[""]?.ToString() ?? "") == "")
                    {
                        var data = JsonConvert.DeserializeObject<MessageObject>(responseString);
                        return (200, data);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(responseString);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(content, responseString);
                    return (400, error);
                }
                catch (Exception ex)
                {
                    ApiTraceLogger.LogException(ex);
                    return (404, "" + ex.Message);
                }
            }

            public static async Task<(int apiStatus, object respond)> InterestEventAsync(string eventId)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(""));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(""));

                    var content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("", eventId)
                    });
                    // Posts to InterestEventUrl and is otherwise identical to GoToEventAsync up to
                    // reading the reply.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client
                        .PostAsync(InitializeWoWonder.ApiEndpoints.InterestEventUrl + Current.AccessToken, content), 4);
                    var responseString = await response.Content.ReadAsStringAsync();
                    // Success gives a CodeObject and failure a MessageObject, with no tracing of
                    // the failed form.
                    if ((Newtonsoft.Json.Linq.JObject.Parse(responseString)[""]?.ToString() ?? "") == "")
                    {
                        var data = JsonConvert.DeserializeObject<CodeObject>(responseString);
                        return (200, data);
                    }

                    var error = JsonConvert.DeserializeObject<MessageObject>(responseString);
                    return (400, error);
                }
                catch (Exception ex)
                {
                    ApiTraceLogger.LogException(ex);
                    return (404, "" + ex.Message);
                }
            }

            public static async Task<(int apiStatus, object respond)> EditEventAsync(string eventId, string eventName, string eventLocation, string eventDescription, string eventStartDate, string eventEndDate, string eventStartTime, string eventEndTime, string filePath)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(""));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(""));

                    // Same pair order as CreateEventAsync, with eventId inserted right after the
                    // token, for nine pairs in all.
                    var list = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("", eventId),
                        new KeyValuePair<string, string>("", eventName),
                        new KeyValuePair<string, string>("", eventLocation),
                        new KeyValuePair<string, string>("", eventDescription),
                        new KeyValuePair<string, string>("", eventStartDate),
                        new KeyValuePair<string, string>("", eventEndDate),
                        new KeyValuePair<string, string>("", eventStartTime),
                        new KeyValuePair<string, string>("", eventEndTime)
                    };

                    var content = new FormUrlEncodedContent(list);
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client
                        .PostAsync(InitializeWoWonder.ApiEndpoints.EditEventUrl + Current.AccessToken, content), 4);
                    var responseString = await response.Content.ReadAsStringAsync();
                    // Success gives a CodeObject. Failure gives an ErrorObject, and the form and
                    // reply are traced, as in AddCommentAsync and GoToEventAsync.
                    if ((Newtonsoft.Json.Linq.JObject.Parse(responseString)[""]?.ToString() ?? "") == "")
                    {
                        var data = JsonConvert.DeserializeObject<CodeObject>(responseString);
                        return (200, data);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(responseString);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(content, responseString);
                    return (400, error);
                }
                catch (Exception ex)
                {
                    // Like every method in this group, only the bare exception is logged, and the
                    // caller gets 404 with text built from its message.
                    ApiTraceLogger.LogException(ex);
                    return (404, "" + ex.Message);
                }
            }
        }
    }
}
