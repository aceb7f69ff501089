/*
 * Reads and updates the current user's data through form-encoded POSTs sent with
 * ApiResponseParser.ExecuteWithRetry. Each method checks LicenseState.IsValid and the stored
 * access-token setting, sends the token as server_key, and appends Current.AccessToken to the
 * endpoint URL. GetUserData parses the reply as ListUsersObject, UpdateProfile as
 * SendUserResultObject and GetManyUsers as GetManyUsersDataObject. Each returns (200, object),
 * (400, ErrorObject) or (404, "Try again, " plus the exception message). Only UpdateProfile leaves
 * the error reply untraced and does its parsing inside Task.Run.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.User;
using static GaldaLia.InitializeWoWonder;

namespace GaldaLia.Requests

{
    public static partial class RequestsAsync
    {
        public static partial class Global
        {
            /// <returns> int Code, object data </returns>
            public static async Task<(int Code, object data)> GetUserData()
            {
                try
                {
                    // A failed guard throws into the catch, which returns 404 with "Try again, ".
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(ApiUtilities.BinaryD(ErrorMessages.DError_Data));
                     
                    if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(ApiUtilities.BinaryD(ErrorMessages.DAccess_token));

                    // The token is the only field sent.
                    var dataPost = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("server_key", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                    };

                    var content = new FormUrlEncodedContent(dataPost);

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.GetUserDataUrl + Current.AccessToken, content), 4);
                    var respond = await response.Content.ReadAsStringAsync();

                    var obj = JsonConvert.DeserializeObject<ListUsersObject>(respond);
                    if (obj?.Status == 200)
                    {
                        // The license is rechecked after the awaits because it may change while
                        // the request runs.
                        if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(ApiUtilities.BinaryD(ErrorMessages.DError_Data));
                         
                        return (Code: 200, data: obj); // RETURN Result
                    }
                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    // A non-200 reply is traced together with the form body and raw text before
                    // the ErrorObject is returned.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(content, respond, "/update_last_seen");
                    return (Code: 400, data: error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "/update_last_seen", "UpdateUserOnlineAsync", 1978);
                    return (Code: 404, data: "Try again, " + e.Message);
                }
            }

           

            /// <summary>
            /// Update data profile user [name,sex,timezone,phone_number,address,and such]
            /// </summary>
            /// <param name="options"> [name,sex,timezone,phone_number,address,and such]</param> 
            /// <param name="names"> @notification_settings:  must be to send N_settings </param>
            /// <returns> int Code, object data </returns>
            public static async Task<(int Code, object data)> UpdateProfile(string options, string lastavatar, string laststicker, bool names = false, bool useUrlSuffix = false)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(ApiUtilities.BinaryD(ErrorMessages.DError_Data));
                    
                    if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(ApiUtilities.BinaryD(ErrorMessages.DAccess_token));

                     

                    // options, lastavatar and laststicker are passed through exactly as the caller
                    // supplies them.
                    var dataPost = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("server_key", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("options", options),
                        new KeyValuePair<string, string>("lastavatar", lastavatar),
                        new KeyValuePair<string, string>("laststicker", laststicker)
                       
                    };

                    // When names is true, the fixed pair notification_settings=N_settings is
                    // appended after the other four fields.
                    if (names)
                        dataPost.Add(new KeyValuePair<string, string>("notification_settings", "N_settings"));

                    var content = new FormUrlEncodedContent(dataPost);

                    HttpResponseMessage response;
                    // useUrlSuffix only adds a fixed suffix after the token; both branches post
                    // the same content to the same endpoint.
                    if (useUrlSuffix)
                        response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.UserUpdateProfilePhotoUrlApi + Current.AccessToken + "UNREADABLE_SUFFIX", content), 4);
                    else
                        response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.UserUpdateProfilePhotoUrlApi + Current.AccessToken, content), 4);

                    // The (object) casts below give both returns one tuple type, so the lambda has
                    // a single inferred result type. This path neither traces the error reply nor
                    // rechecks the license, and any exception inside the lambda surfaces at this
                    // await and reaches the catch.
                    return await Task.Run(async () =>
                    {
                        var respond = await response.Content.ReadAsStringAsync();

                        var obj = JsonConvert.DeserializeObject<SendUserResultObject>(respond);
                        if (obj?.Status == 200)
                            return (Code: 200, data: (object)obj); // RETURN Result
                        var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                        return (Code: 400, data: (object)error);
                    });
                }
                catch (Exception e)
                {
                    // This catch handles guard failures and errors from both the send and the
                    // Task.Run parsing.
                    ApiTraceLogger.LogException(e, "/update-user-data", "UpdateProfile", 184);
                    return (Code: 404, data: "Try again, " + e.Message);
                }
            }

            /// <summary>
            /// mood is sent under the field name subs, next to the token.
            /// </summary>
            public static async Task<(int Code, object data)> GetManyUsers(string mood)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(ApiUtilities.BinaryD(ErrorMessages.DError_Data));
                    if (string.IsNullOrEmpty(ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(ApiUtilities.BinaryD(ErrorMessages.DAccess_token));

                    var dataPost = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("subs", mood),
                    });
                    // The delegate lets ExecuteWithRetry repeat PostAsync, each time with the same
                    // dataPost.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.GetManyUsersUrl + Current.AccessToken, dataPost), 4);
                    var respond = await response.Content.ReadAsStringAsync();

                    var obj = JsonConvert.DeserializeObject<GetManyUsersDataObject>(respond);
                    // Unlike GetUserData, a 200 reply here is returned without a second license
                    // check.
                    if (obj?.Status == 200)
                    {
                        return (Code: 200, data: obj); // RETURN Result
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    // The endpoint URL itself serves as the trace name, and the catch below uses
                    // it as the log name too.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(dataPost, respond, ApiEndpoints.GetManyUsersUrl);
                    return (Code: 400, data: error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, ApiEndpoints.GetManyUsersUrl, "GetManyUsers", 89);
                    return (Code: 404, data: "Try again, " + e.Message);
                }
            }
        }
    }
}
