/*
 * Posts form-encoded requests for three message operations to the API and returns a status code
 * paired with a dynamic payload. Each method first requires the logged-in flag and a non-empty
 * stored access-token setting. It then builds a form whose first field is the token from GetToken,
 * appends Current.AccessToken to the endpoint URL, and sends through ExecuteWithRetry on the
 * shared ApiResponseParser.Client. Any exception, including the two precondition failures, is
 * logged and becomes a 404 tuple whose payload is "null_" followed by the exception message, so
 * callers must switch on the code before using the payload.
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
        public static partial class Message
        {
            /// <summary>
            /// Posts deleteFrom and userId after the token and maps the reply to 200 with the
            /// parsed MessageObject or 400 with the same body reparsed as ErrorObject.
            /// </summary>
            public static async Task<(int statusCode, dynamic respondObject)> Message_Deleteforme(string deleteFrom, string userId)
            {
                try
                {
                    // The login check runs before the token check, so a logged-out state reports
                    // its own message instead of the missing-token one. Both throws land in the
                    // catch below and come back as 404.
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 62292)));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 57401)));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 62190), InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 63042), deleteFrom),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 63234), userId),
                    });
                    // ExecuteWithRetry receives a lambda rather than a task, so each attempt calls
                    // PostAsync again with the same formContent instance. The URL is the endpoint
                    // string with the current access token concatenated directly onto its end.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.DeleteMessageForMeUrl + Current.AccessToken, formContent), 4);
                    var sResponse = await response.Content.ReadAsStringAsync();
                    var data = JsonConvert.DeserializeObject<MessageObject>(sResponse);
                    // When the body deserializes to null, data?.Status is null and, like any
                    // status other than 200, falls to the default branch. For example, a body
                    // carrying Status 400 returns (400, ErrorObject).
                    switch (data?.Status)
                    {
                        case 200:
                            return (200, data);
                        default:
                            var error = JsonConvert.DeserializeObject<ErrorObject>(sResponse);
                            // The failing request's form and raw response body go to the trace
                            // logger before the 400 is returned. This await sits inside the try,
                            // so if the logging call throws, the result becomes a 404 instead.
                            await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, sResponse, ResourceStringDecoder.DecodeString("", 59243));
                            return (400, error);
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 59243), ResourceStringDecoder.DecodeString("", 61669), 751);
                    // The payload here is a plain string rather than a deserialized object, so
                    // code reading the dynamic slot must check the status code first.
                    return (404, "null_" + e.Message);
                }
            }

            public static async Task<(int statusCode, dynamic respond)> GetArchivedChats()
            {
                try
                {
                    // The holder is created before the precondition checks but receives a response
                    // only after a successful send, so it is used only on the success path.
                    var holder = new ListResponseHolder();

                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 58153)));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 61258)));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 57509), InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.ArchivedChatsUrl + Current.AccessToken, formContent), 4);
                    holder.Response = response;

                    // Parsing and status mapping are delegated to ListResponseHolder.ReadList on
                    // the thread pool. Its tuple passes straight through, and anything it throws
                    // is caught below as a 404.
                    return await Task.Run(holder.ReadList);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 63567), ResourceStringDecoder.DecodeString("", 63045), 523);
                    return (404, "null_" + e.Message);
                }
            }

            /// <summary>
            /// The eight arguments are posted positionally under eight fixed field names after the
            /// token, so their order must match the order of the form fields built below.
            /// </summary>
            public static async Task<(int statusCode, dynamic respond)> GetChat(string firstValue, string secondValue, string thirdValue, string fourthValue, string fifthValue, string sixthValue, string seventhValue, string eighthValue)
            {
                try
                {
                    var holder = new StatusResponseHolder();

                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 62482)));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 63702)));

                    var formContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 61681), InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 58404), firstValue),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 61985), secondValue),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 60158), thirdValue),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 58517), fourthValue),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 61898), fifthValue),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 61633), sixthValue),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 62631), seventhValue),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 63575), eighthValue),
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GetChatsUrl + Current.AccessToken, formContent), 4);
                    holder.Response = response;

                    // This follows the same flow as GetArchivedChats, but
                    // StatusResponseHolder.ReadStatus reads the response instead of a list reader.
                    return await Task.Run(holder.ReadStatus);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 61188), ResourceStringDecoder.DecodeString("", 60338), 335);
                    return (404, "null_" + e.Message);
                }
            }
        }
    }
}
