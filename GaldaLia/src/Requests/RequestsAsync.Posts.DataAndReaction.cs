/*
 * Fetches a post's data and sends a reaction to a post through the API. Both methods check the
 * login state and the stored access token, build a form body that starts with access_token, post
 * it through ExecuteWithRetry, and deserialize the response string into a typed object. When the
 * status is 200 the login state is checked again before (200, object) is returned. Any other
 * status parses the same string as an ErrorObject, sends the request form and raw response to the
 * trace logger, and returns 400. Exceptions return 404 with a prefixed message.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json.Linq;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Posts;
using Console = System.Console;
using Debug = System.Diagnostics.Debug;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Posts
        {
            /// <summary>
            /// The type and type2 arguments default to "" and are always posted, so the server
            /// receives both keys even when they are empty.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> Get_Post_Data(string s_id, string type = "", string type2 = "")
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("xvS8YhQv6vAytF3Gzl9oNI564t+iK9YtRn59pmCl3V8="));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("LqobqrzCaSHWIh0XUfAIaBtO9tiVlZB8afUc5NyeQEeqi0mWeSuSBhl14R0tUdKs"));

                    // s_id is sent as post_id. The four pairs are fixed, and nothing here is
                    // conditional.
                    var values = new FormUrlEncodedContent(new[] {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("post_id", s_id),
                        new KeyValuePair<string, string>("type", type),
                        new KeyValuePair<string, string>("type2", type2)
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.GetPostData + Current.AccessToken, values), 4);

                    // The body is read as a string once, so it can be tried first as the success
                    // type and then as the error type.
                    var respond = await response.Content.ReadAsStringAsync();

                    // If the body is not JSON of that shape, or deserializes to null, the
                    // null-conditional check below fails and control falls through to the error
                    // path rather than throwing.
                    var result = JsonConvert.DeserializeObject<GetPostDataObject>(respond);
                    if (result?.Status == 200)
                    {
                        // Login is checked again after the awaits. If it no longer holds, the
                        // throw sends a successful response to the catch as 404 instead of 200.
                        if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                            throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("xvS8YhQv6vAytF3Gzl9oNI564t+iK9YtRn59pmCl3V8="));

                        return (200, result);
                    }

                    // The error object comes from the same body string and may be null if the body
                    // has no matching fields. It is still returned with 400.
                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    // The outgoing form and the raw reply are sent to the trace logger before
                    // returning, under the method name.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(values, respond, "Get_Post_Data");
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "Get_Post_Data", "Get_Post_Data", 118);
                    // The message is prefixed with " failure on processing. ", which the other
                    // request methods shown do not add.
                    return (404, " failure on processing. " + e.Message);
                }
            }

            /// <summary>
            /// Posts a reaction to the PostActions endpoint. The action argument only decides
            /// whether a reaction field is attached.
            /// </summary>
            public static async Task<(int apiStatus, dynamic respond)> Reaction(string post_id, string is_media, string user_id, string action, string reaction)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("kXeAQlbaW9rnnK7rknOMVUzvsQ8oapsX7UCwbfaU8wNFdLrkSvGEtrXlwNG70YMp"));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("LqobqrzCaSHWIh0XUfAIaBtO9tiVlZB8afUc5NyeQEeqi0mWeSuSBhl14R0tUdKs"));

                    // server_key receives the same token value as access_token, so the two fields
                    // always match.
                    var keyValues = new List<KeyValuePair<string, string>>()
                    {
                        new KeyValuePair<string, string>("access_token", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("post_id", post_id),
                        new KeyValuePair<string, string>("is_media", is_media),
                        new KeyValuePair<string, string>("user_id", user_id)
                    };

                    // The six named actions behave the same way: each appends "reaction" only when
                    // the reaction is not null or whitespace. Matching is exact and
                    // case-sensitive, so "love", an unlisted action or a null action adds nothing.
                    // For example, action "Love" with reaction "2" sends reaction=2, and action
                    // "Angry" with reaction "2" sends no reaction field.
                    switch (action)
                    {
                        case "Like":
                            if (!string.IsNullOrWhiteSpace(reaction))
                            {
                                keyValues.Add(new KeyValuePair<string, string>("reaction", reaction));
                            }

                            break;
                        case "Wonder":
                            if (!string.IsNullOrWhiteSpace(reaction))
                            {
                                keyValues.Add(new KeyValuePair<string, string>("reaction", reaction));
                            }

                            break;
                        case "DisLike":
                            if (!string.IsNullOrWhiteSpace(reaction))
                            {
                                keyValues.Add(new KeyValuePair<string, string>("reaction", reaction));
                            }

                            break;
                        case "Haha":
                            if (!string.IsNullOrWhiteSpace(reaction))
                            {
                                keyValues.Add(new KeyValuePair<string, string>("reaction", reaction));
                            }

                            break;
                        case "Sad":
                            if (!string.IsNullOrWhiteSpace(reaction))
                            {
                                keyValues.Add(new KeyValuePair<string, string>("reaction", reaction));
                            }

                            break;
                        case "Love":
                            if (!string.IsNullOrWhiteSpace(reaction))
                            {
                                keyValues.Add(new KeyValuePair<string, string>("reaction", reaction));
                            }

                            break;
                    }

                    // The list is fixed at this point, with five or six pairs depending on the
                    // switch.
                    var values = new FormUrlEncodedContent(keyValues);

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.PostActions + Current.AccessToken, values), 4);

                    var respond = await response.Content.ReadAsStringAsync();

                    var result = JsonConvert.DeserializeObject<PostReactionsObject>(respond);
                    // Only a non-null result with Status 200 counts as success. Anything else goes
                    // down the error path.
                    if (result?.Status == 200)
                    {
                        if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                            throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("kXeAQlbaW9rnnK7rknOMVUzvsQ8oapsX7UCwbfaU8wNFdLrkSvGEtrXlwNG70YMp"));

                        return (200, result);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(values, respond, "Reaction");
                    return (400, error);
                }
                catch (Exception e)
                {
                    // Logged under the tag "Reaction" with its own number, and returned as 404
                    // with the prefixed message.
                    ApiTraceLogger.LogException(e, "Reaction", "Reaction", 417);
                    return (404, " failure on processing. " + e.Message);
                }
            }
        }
    }
}
