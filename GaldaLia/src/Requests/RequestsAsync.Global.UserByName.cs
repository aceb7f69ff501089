/*
 * Looks up one user by username and returns (200, GetUserDataByUsernameObject), (400, ErrorObject)
 * or (404, message). After the license and stored-token checks it posts three form fields: the
 * token, a constant pair and the username. The request goes through ExecuteWithRetry, and the
 * license is checked again on success. Field names, log names and messages all come from
 * ResourceStringDecoder.DecodeString with numeric arguments.
 */
using System;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.User;
using GaldaLia;
using System.Net.Http;
using System.Collections.Generic;
// ReSharper disable CognitiveComplexity
// ReSharper disable All

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Global
        {
            /// <summary>
            /// The get user data by username async.
            /// </summary>
            /// <param name="username"></param>
            public static async Task<(int Code, object Data)> GetUserDataByUsernameAsync(string username)
            {
                // Both guard throws and any network or parsing error end in the catch, which turns
                // them into a 404 result.
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 59618)));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 63306)));

                    // username is sent as given, under a decoded field name.
                    FormUrlEncodedContent dataContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 61184), InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 63648), ResourceStringDecoder.DecodeString("", 58677)),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 61733), username),
                    });
                    // The delegate lets ExecuteWithRetry repeat PostAsync, and every attempt posts
                    // the same dataContent.
                    var respond = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GetUserDataByUsername + Current.AccessToken, dataContent), 4);

                    var stringContent = await respond.Content.ReadAsStringAsync();
                    var data = JsonConvert.DeserializeObject<GetUserDataByUsernameObject>(stringContent);
                    if (data?.Status == 200)
                    {
                        // The license state is read again after the awaits, so a change during the
                        // request still yields 404.
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 59618)));

                        return (200, data);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(stringContent);
                    // On a non-200 reply the request body and the raw reply are traced under a
                    // decoded name.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(dataContent, stringContent, ResourceStringDecoder.DecodeString("", 62718));
                    return (400, error);
                }
                catch (Exception e)
                {
                    // The catch logs under the same decoded name as the trace above, passing the
                    // number as the last argument.
                    ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 62718), ResourceStringDecoder.DecodeString("", 58984), 1847);
                    return (404, ResourceStringDecoder.DecodeString("", 57839) + e.Message);
                }
            }
        }
    }
}
