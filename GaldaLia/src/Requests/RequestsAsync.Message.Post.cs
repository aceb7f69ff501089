/*
 * Sends message-related form posts to the server and turns each reply into a status code and an
 * object. Each method first checks ApiTraceLogger.LicenseState and the stored access-token
 * setting. It then builds form pairs that start with the value GetToken returns and posts them
 * through ApiResponseParser.ExecuteWithRetry to an endpoint with Current.AccessToken appended. A
 * body that parses as a MessageObject with Status 200 yields (200, data); anything else is read as
 * an ErrorObject, sent with the form to ApiTraceLogger and returned as 400. Every exception is
 * logged and returned as 404 with a text prefix, including those thrown by the checks, so callers
 * get a tuple instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using Polly;
using Polly.Retry;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Message;
using GaldaLia.Classes.Posts;
using Exception = System.Exception;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Message
        {
            //========================= delete_message ============================= 

            /// <summary>
            /// This endpoint delete the message.
            /// </summary>
            /// <param name="postData"></param>
            /// <param name="id">ID of the message to be deleted.</param>
            /// <param name="forEveryone">Delete for only You or everyone</param>
            public static async Task<(int, object)> Delete_Message(Dictionary<string, string> postData, string id, string forEveryone)
            {
                // The precondition checks throw inside this try so the catch below turns them into
                // the same (404, text) result as network or parse failures.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 59925)));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 61717)));

                    // Copies the caller's pairs into a new list, so postData itself is left
                    // unchanged. A null postData makes Select throw and ends in the 404 branch.
                    var dict = postData.Select(d => new KeyValuePair<string, string>(d.Key, d.Value)).ToList();
                    // The fixed fields are appended after the caller's pairs.
                    // FormUrlEncodedContent encodes every pair in the list, so if postData already
                    // holds a key such as id, both values go into the body.
                    dict.Add(new KeyValuePair<string, string>("app_api_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)));
                    dict.Add(new KeyValuePair<string, string>("id", id));
                    dict.Add(new KeyValuePair<string, string>("for_everyone", forEveryone));

                    var content = new FormUrlEncodedContent(dict);
                    // ExecuteWithRetry gets a lambda rather than a started task, so it can issue
                    // the post again. Every attempt sends this same content instance to the same
                    // URL built from the endpoint plus Current.AccessToken.
                    var respond = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.DeleteMessageEndpoint + Current.AccessToken, content), 4);
                    var result = await respond.Content.ReadAsStringAsync();

                    // Success is judged by the Status field in the JSON body, not by the HTTP
                    // status code. An empty body deserializes to null, so data?.Status is null and
                    // the error branch runs. A body that is not JSON makes DeserializeObject throw
                    // and ends in the catch.
                    var data = JsonConvert.DeserializeObject<MessageObject>(result);
                    if (data?.Status == 200)
                    {
                        return (200, data);
                    }
                    else
                    {
                        var error = JsonConvert.DeserializeObject<ErrorObject>(result);
                        // The form and the raw reply go to the trace logger before returning,
                        // tagged with this method's name.
                        await ApiTraceLogger.SendFormUrlEncodedAsync(content, result, nameof(Delete_Message));

                        return (400, error);
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    // Here 404 marks any thrown failure, not a server 404. The message is the
                    // decoded prefix followed directly by e.Message.
                    return (404, ResourceStringDecoder.DecodeString("", 62402) + e.Message);
                }
            }

            /// <summary>
            /// Same flow as Delete_Message, but the form is built from fixed keys. It holds the
            /// token pair followed by the four caller values in argument order, and no caller
            /// dictionary is merged in.
            /// </summary>
            public static async Task<(int, object)> PostMessageWithFields(string firstValue, string secondValue, string thirdValue, string fourthValue)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 58266)));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 57703)));

                    var content = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 60560), InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 61773), firstValue),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 57876), secondValue),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 62891), thirdValue),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 61366), fourthValue),
                    });
                    // Only the endpoint differs from the other methods; the 200/400/404 mapping
                    // that follows is the same.
                    var respond = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.PostMessageWithFieldsEndpoint + Current.AccessToken, content), 4);
                    var result = await respond.Content.ReadAsStringAsync();

                    var data = JsonConvert.DeserializeObject<MessageObject>(result);
                    if (data?.Status == 200)
                    {
                        return (200, data);
                    }
                    else
                    {
                        var error = JsonConvert.DeserializeObject<ErrorObject>(result);
                        await ApiTraceLogger.SendFormUrlEncodedAsync(content, result, nameof(PostMessageWithFields));

                        return (400, error);
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    return (404, ResourceStringDecoder.DecodeString("", 57926) + e.Message);
                }
            }

            /// <summary>
            /// Two-value variant of the same flow: a token pair and two caller values are posted to
            /// their own endpoint, and replies are mapped as in the methods above.
            /// </summary>
            public static async Task<(int, object)> PostMessageBasic(string firstValue, string secondValue)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 60698)));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 59869)));

                    var content = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 59707), InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 60957), firstValue),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 57889), secondValue),
                    });
                    var respond = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.PostMessageBasicEndpoint + Current.AccessToken, content), 4);
                    var result = await respond.Content.ReadAsStringAsync();

                    var data = JsonConvert.DeserializeObject<MessageObject>(result);
                    if (data?.Status == 200)
                    {
                        return (200, data);
                    }
                    else
                    {
                        var error = JsonConvert.DeserializeObject<ErrorObject>(result);
                        // Traced under PostMessageBasic so failed calls can be told apart in the
                        // trace output.
                        await ApiTraceLogger.SendFormUrlEncodedAsync(content, result, nameof(PostMessageBasic));

                        return (400, error);
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e);
                    return (404, ResourceStringDecoder.DecodeString("", 63627) + e.Message);
                }
            }
        }
    }
}
