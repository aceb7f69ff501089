/*
 * Fetches session and user lists from the server with form-encoded POSTs sent through
 * ApiResponseParser.ExecuteWithRetry. Each method checks LicenseState.IsValid and the stored
 * access-token setting before building the body, and checks the license again after a successful
 * reply. Field names, status constants, log names and messages all come from
 * ResourceStringDecoder.DecodeString with numeric arguments, and guard messages pass through
 * BinaryD as well. Results follow one pattern: (200, parsed object), (400, ErrorObject) after the
 * body and reply are sent to ApiTraceLogger, or (404, prefixed exception message) from the catch.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.User;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Global
        {
            public static async Task<(int apiStatus, object respond)> FetchSessions()
            {
                try
                {
                    // The exception message is produced by DecodeString and then BinaryD; throwing
                    // sends control to the catch, which returns 404.
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("1F05720F3506030030411E1C2B00451C0E113458021C09347A54171E105D014F06655A03480411020B001B165D151C0450410511020542024E1668160D0016580C151C220E1035425E1B150B04", 60739)));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("1F05720F3506030030411E1C2B00451C0E113458021C09347A541703054643010001313B161F0716120D1C020B4E1C4203430315170E541717185C1250190F050B192A170E050B580D1500115803570F1E180A005811120556413255582813041519360E05595E", 60575)));
                    // The body has two fields: the stored token and a second pair whose name and
                    // value are both decoded constants, so only the token changes from call to
                    // call.
                    var body = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("5F308CB126C83CD8C9815B3A", 60060), InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("4C655F0A", 62994), ResourceStringDecoder.DecodeString("4A68245F6534722B1B90A2DF9DCFFA", 58085))
                    });

                    // A null Current.AccessToken selects the bare SessionsUrl; otherwise the token
                    // is appended to it.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(Current.AccessToken != null ? InitializeWoWonder.ApiEndpoints.SessionsUrl + Current.AccessToken : InitializeWoWonder.ApiEndpoints.SessionsUrl, body), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    var task = JsonConvert.DeserializeObject<FetchSessionsObject>(respond);
                    // Status is read as a string here, so success is decided by equality with a
                    // decoded constant rather than by the integer check the other methods use; a
                    // null result leaves apiStatus null and takes the error path.
                    string apiStatus = task?.Status;
                    if (apiStatus == ResourceStringDecoder.DecodeString("B6ABB7CEAE6334", 61456))
                    {
                        // The license is checked again after the network awaits, since its state
                        // may change while the request runs; failing here still ends in the catch.
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("1F05720F3506030030411E1C2B00451C0E113458021C09347A54171E105D014F06655A03480411020B001B165D151C0450410511020542024E1668160D0016580C151C220E1035425E1B150B04", 60739)));
                        return (200, task);
                    }

                    // The reply is parsed a second time as ErrorObject, and the same decoded name
                    // is used both for this trace and for the catch's log entry.
                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(body, respond, ResourceStringDecoder.DecodeString("1646010E021938341334", 59208));
                    return (400, error);
                }
                catch (Exception e)
                {
                    // The last number is passed unchanged to LogException along with the two
                    // decoded names.
                    ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("1646010E021938341334", 59208), ResourceStringDecoder.DecodeString("02040C15222F02363407122B131606062B401E1B03215B15", 62588), 1303);
                    return (404, ResourceStringDecoder.DecodeString("923D80B56ABA2BB75C", 60501) + e.Message);
                }
            }

            /// <summary>
            /// limit and offset travel as strings exactly as given; nothing here parses or bounds
            /// them, so paging values are whatever text the caller supplies.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> FetchUsers(string limit, string offset)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("1F05720F3506030030411E1C2B00451C0E113458021C09347A5417020942430102172F171F0715541753135A070E1F0E26114253015C141317421C56101F321F1C003438541603090C00530C4378537A594E4308295B161E011D415D0D1B481258110A181618270E085D0E", 61305)));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("1F05720F3506030030411E1C2B00451C0E113458021C09347A541703054643010001313B161F0716120D1C020B4E1C4203430315170E541717185C1250190F050B192A170E050B580D1500115803570F1E180A005811120556413255582813041519360E05595E", 61164)));

                    // Four fields are sent: the token, a decoded constant pair, then limit and
                    // offset under decoded names.
                    var body = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("5F308CB126C83CD8C9815B3A", 58043), InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("4C655F0A", 57850), ResourceStringDecoder.DecodeString("475F686E3F1A4E280A5C5031024444134F1F4837404B141616480E5118070E2C6E", 63662)),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("5F72254E5D3556", 58351), limit),
                        new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("4D6C24404B31", 57436), offset)
                    });
                    // The URL follows the same rule as FetchSessions: the token is appended to
                    // UsersUrl only when it is not null.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(Current.AccessToken != null ? InitializeWoWonder.ApiEndpoints.UsersUrl + Current.AccessToken : InitializeWoWonder.ApiEndpoints.UsersUrl, body), 4);
                    var respond = await response.Content.ReadAsStringAsync();
                    var task = JsonConvert.DeserializeObject<ListUsersObject>(respond);
                    // Unlike FetchSessions, this reply's Status is compared with the integer 200.
                    if (task?.Status == 200)
                    {
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("1F05720F3506030030411E1C2B00451C0E113458021C09347A5417020942430102172F171F0715541753135A070E1F0E26114253015C141317421C56101F321F1C003438541603090C00530C4378537A594E4308295B161E011D415D0D1B481258110A181618270E085D0E", 61305)));

                        return (200, task);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    // The decoded trace name here is the same one the catch passes to
                    // LogException.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(body, respond, ResourceStringDecoder.DecodeString("41625055506151155844511F8099A95C1A4D4F094C1F5E4F16564E2B06160816", 60098));
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("41625055506151155844511F8099A95C1A4D4F094C1F5E4F16564E2B06160816", 60098), ResourceStringDecoder.DecodeString("45434F05042C03462E171E8095BD627F", 61691), 1714);
                    // The literal prefix "Error : " is joined to the exception message, so callers
                    // receive readable text alongside 404.
                    return (404, $"Error : " + e.Message);
                }
            }
        }
    }
}
