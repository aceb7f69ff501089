/*
 * Posts a caller-supplied set of group fields, plus the stored token and one extra value, to the
 * group update endpoint. It returns the parsed reply using the same check, post, parse and trace
 * steps as the other group requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;

namespace GaldaLia.Requests;

public static partial class RequestsAsync
{
    public static partial class Group
    {
        /// <summary>
        /// Posts the given fields together with the value for a group.
        /// </summary>
        public static async Task<(int respond, object respondList)> PostGroupFormAsync(Dictionary<string, string> fields, string value)
        {
            // Every literal key, trace label and message prefix in this method is produced at run
            // time by ResourceStringDecoder, not written out as text.
            try
            {
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 58107)));

                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)))
                    throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 59873)));

                // The caller's pairs are copied in dictionary order, and two more are added after
                // them: one holding the token and one holding value. If the caller passes a key
                // equal to either added key, it is not replaced, because FormUrlEncodedContent
                // sends both pairs.
                var list = fields.Select(pair => new KeyValuePair<string, string>(pair.Key, pair.Value)).ToList();
                list.Add(new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 61183), InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)));
                list.Add(new KeyValuePair<string, string>(ResourceStringDecoder.DecodeString("", 61606), value));

                var formContent = new FormUrlEncodedContent(list);

                // The URL is UpdateGroupDataUrl with the access token appended, and the post goes
                // through the same retry helper with a count of 4.
                var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.UpdateGroupDataUrl + Current.AccessToken, formContent), 4);
                var json = await response.Content.ReadAsStringAsync();
                var data = JsonConvert.DeserializeObject<MessageObject>(json);
                // The tuple names differ from the other methods, but the codes mean the same: 200
                // with a MessageObject, 400 with an ErrorObject, and 404 with a prefixed message
                // string.
                if (data?.Status == 200)
                {
                    return (200, data);
                }
                else
                {
                    var error = JsonConvert.DeserializeObject<ErrorObject>(json);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, json, ResourceStringDecoder.DecodeString("", 59808));
                    return (400, error);
                }
            }
            catch (Exception e)
            {
                ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 59808), ResourceStringDecoder.DecodeString("", 62355), 148);
                return (404, ResourceStringDecoder.DecodeString("", 57925) + e.Message);
            }
        }
    }
}
