/*
 * Wraps three form-encoded POST calls and reports each outcome as a (Code, Data) tuple. Every
 * method follows the same steps. It checks ApiTraceLogger.LicenseState and the stored access-token
 * setting, builds a form led by server_key, and posts it through
 * ApiResponseParser.ExecuteWithRetry to an endpoint with Current.AccessToken appended. BlockedUser
 * and AddGroupAdmins read the body themselves: 200 with the typed object, 400 with an ErrorObject
 * after reporting the exchange to ApiTraceLogger, and 404 with a message on any exception.
 * GetFriends hands the HTTP response to an ApiGateway and returns what its Continue produces.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Group;
using GaldaLia.Classes.User;
using Newtonsoft.Json;
using InitializeWoWonder = GaldaLia.InitializeWoWonder;

namespace GaldaLia.Requests;

public static partial class RequestsAsync
{
    public static partial class Global
    {
        public static async Task<(int Code, object Data)> BlockedUser()
        {
            try
            {
                // Both guards throw rather than return, so a failed check ends in the catch block
                // and comes back as code 404 with the exception message.
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("WoWonder Message Client Request = Null"));
                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                    throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Login = Null"));
                var formContent = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                });

                // The HTTP status of the reply is never examined; success is decided only by the
                // Status field inside the JSON body.
                var request = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.BlockedUsers + Current.AccessToken, formContent), 4);

                var response = await request.Content.ReadAsStringAsync();
                // An empty or literal null body leaves parser null, and the null-conditional
                // comparison then sends it down the error path; malformed JSON throws instead and
                // is caught as 404.
                var parser = JsonConvert.DeserializeObject<GetBlockedUsersObject>(response);
                if (parser?.Status == 200)
                {
                    // The state is checked again after the awaited request, so if it became
                    // invalid in the meantime, a successful reply is turned into a 404 result.
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("WoWonder Message Client Request = Null"));
                    return (200, parser);
                }

                // The same body is parsed a second time, now as ErrorObject; this can yield null,
                // giving callers (400, null).
                var error = JsonConvert.DeserializeObject<ErrorObject>(response);
                // If this report throws, the catch block replaces the 400 result with 404.
                await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, response, InitializeWoWonder.ApiEndpoints.BlockedUsers);
                return (400, error);
            }
            catch (Exception e)
            {
                ApiTraceLogger.LogException(e, InitializeWoWonder.ApiEndpoints.BlockedUsers, "", 547);
                // Here 404 marks a local exception, not an HTTP status; Data is a string prefixed
                // with the method name so callers can tell which call failed.
                return (404, "[BlockedUsers] " + e.Message);
            }
        }

        /// <summary>
        /// Same flow as BlockedUser, with a different form: id is sent as group_id, and usersIds
        /// goes as one user_id value without being split. A successful body is read as
        /// GetCommunityObject.
        /// </summary>
        public static async Task<(int Code, object Data)> AddGroupAdmins(string id, string usersIds)
        {
            try
            {
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("WoWonder Message Client Request = Null"));

                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                    throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Login = Null"));

                var formContent = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                    new KeyValuePair<string, string>("group_id", id),
                    new KeyValuePair<string, string>("user_id", usersIds)
                });

                var request = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.AddGroupAdmins + Current.AccessToken, formContent), 4);

                var response = await request.Content.ReadAsStringAsync();
                var parser = JsonConvert.DeserializeObject<GetCommunityObject>(response);
                if (parser?.Status == 200)
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("WoWonder Message Client Request = Null"));
                    return (200, parser);
                }

                var error = JsonConvert.DeserializeObject<ErrorObject>(response);
                await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, response, InitializeWoWonder.ApiEndpoints.AddGroupAdmins);
                return (400, error);
            }
            catch (Exception e)
            {
                ApiTraceLogger.LogException(e, InitializeWoWonder.ApiEndpoints.AddGroupAdmins, "", 640);
                return (404, "[AddGroupAdmins] " + e.Message);
            }
        }

        public static async Task<(int Code, object Data)> GetFriends(string firstValue, string secondValue, string thirdValue, string fourthValue, string fifthValue)
        {
            try
            {
                // The gateway is created before the guards, so it exists even when a guard throws.
                var gateway = new ApiGateway();

                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("WoWonder Message Client Request = Null"));

                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                    throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Login = Null"));

                var formContent = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                    new KeyValuePair<string, string>("", firstValue),
                    new KeyValuePair<string, string>("", secondValue),
                    new KeyValuePair<string, string>("", thirdValue),
                    new KeyValuePair<string, string>("", fourthValue),
                    new KeyValuePair<string, string>("", fifthValue)
                });

                // The response is stored on the gateway because Continue, run on a thread-pool
                // thread through Task.Run, builds the final tuple from it.
                gateway.Response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GetFriends + Current.AccessToken, formContent), 4);

                return await Task.Run<(int Code, object Data)>(gateway.Continue);
            }
            catch (Exception e)
            {
                ApiTraceLogger.LogException(e, InitializeWoWonder.ApiEndpoints.GetFriends, "", 1024);
                // Unlike the other two methods, this message carries no method-name prefix.
                return (404, e.Message);
            }
        }
    }
}
