/*
 * Verification-code and report-post calls under Global, each guarded on LicenseState.IsValid and a
 * stored token. Each sends the token in a field named "s", posts through ExecuteWithRetry with 4,
 * and returns a (respondCode, result) pair of 200, 400 or 404. Their exception texts and trace
 * tags are obtained at run time from ResourceStringDecoder.DecodeString rather than written
 * inline. ReportPost_Api takes its form fields from the caller, and unlike the other two it does
 * not trace failed answers.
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
    public static partial class Global
    {
        //########## Code From Email ,,  Or SMS All Or Email only ##########
        public static async Task<(int respondCode, Object result)> GetCodeFromEmail_OrSMS_AsyncResult(string phoneNumberOrEmailKey, string typeSend)
        {
            HttpResponseMessage response = null;
            try
            {
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 63593)));
                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey))) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 60108)));

                var formContent = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("s", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                    new KeyValuePair<string, string>("phone_number_or_email_key", phoneNumberOrEmailKey),
                    new KeyValuePair<string, string>("send_type", typeSend)
                });

                response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.SendCodeUrl + Current.AccessToken, formContent), 4);
                string respond = await response.Content.ReadAsStringAsync();

                var data = JsonConvert.DeserializeObject<CodeObject>(respond);
                // Any Status other than 200, including a null parse from an empty body, returns
                // 400 here before the license recheck runs.
                if (data?.Status != 200)
                {
                    var errorObject = JsonConvert.DeserializeObject<ErrorObject>(respond);

                    // The trace tag here and the first log tag in the catch come from the same
                    // DecodeString arguments, so both reports share one label.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, ResourceStringDecoder.DecodeString("", 62921));

                    //Show a error 
                    return (400, errorObject);
                }

                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 63593)));

                return (200, data);
            }
            catch (Exception e)
            {
                ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 62921), ResourceStringDecoder.DecodeString("", 63155), 1896);
                return (404, "Error: " + e.Message);
            }
        }

        //########## Report Post ##########
        public static async Task<(int respondCode, Object result)> ReportPost_AsyncResult(string id, string text)
        {
            HttpResponseMessage response = null;
            try
            {
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 61463)));
                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey))) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 59154)));

                var formContent = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("s", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)),
                    new KeyValuePair<string, string>("type", ResourceStringDecoder.DecodeString("", 62593)),
                    new KeyValuePair<string, string>("id", id),
                    new KeyValuePair<string, string>("text", text)
                });

                response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.ApiUrl + Current.AccessToken, formContent), 4);
                string respond = await response.Content.ReadAsStringAsync();

                var data = JsonConvert.DeserializeObject<MessageObject>(respond);
                // Success requires MessageObject.Status to be exactly 200, and this method does
                // not recheck the license afterwards.
                if (data?.Status == 200)
                {
                    return (200, data);
                }

                var errorObject = JsonConvert.DeserializeObject<ErrorObject>(respond);

                await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, ResourceStringDecoder.DecodeString("", 61102));

                //Show a error 
                return (400, errorObject);
            }
            catch (Exception e)
            {
                ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 61102), ResourceStringDecoder.DecodeString("", 63265), 896);
                return (404, e.Message);
            }
        }

        /// <summary>
        /// Builds the form from the caller's dictionary plus the token, so the caller decides every
        /// field except "s", and posts it to ReportPostUrl.
        /// </summary>
        public static async Task<(int respondCode, Object result)> ReportPost_Api(Dictionary<string, string> dictionary)
        {
            try
            {
                if (!ApiTraceLogger.LicenseState.IsValid)
                    throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 62310)));

                if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey))) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 57658)));

                // Copies each dictionary entry into a pair list in enumeration order; a null
                // dictionary throws here and the method returns 404. Because "s" is appended
                // afterwards, a caller key "s" is sent twice, once with the caller's value and
                // once with the token.
                var response = dictionary.Select((x) => new KeyValuePair<string, string>(x.Key, x.Value)).ToList();
                response.Add(new KeyValuePair<string, string>("s", InitializeWoWonder.ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey)));

                var formContent = new FormUrlEncodedContent(response);

                var response2 = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.ReportPostUrl + Current.AccessToken, formContent), 4);

                // Reading and parsing run inside Task.Run. Any exception thrown there propagates
                // through the await into the catch below and becomes 404.
                return await Task.Run<(int, object)>(async () =>
                {
                    string respond = await response2.Content.ReadAsStringAsync();

                    var data = JsonConvert.DeserializeObject<MessageObject>(respond);
                    if (data?.Status == 200)
                    {
                        return (200, data);
                    }
                    else
                    {
                        // No SendFormUrlEncodedAsync call happens on this path, so failed report
                        // answers return 400 without being traced.
                        var errorObject = JsonConvert.DeserializeObject<ErrorObject>(respond);

                        //Show a error 
                        return (400, errorObject);
                    }
                });
            }
            catch (Exception e)
            {
                ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 62968), ResourceStringDecoder.DecodeString("", 61899), 672);
                return (404, e.Message);
            }
        }
    }
}
