/*
 * Wraps the crowdfunding API calls as static async methods that all post to CrowdfundingUrl with
 * the access token appended: listing, listing by user, creating with a poster file, editing,
 * paying, deleting and fetching one entry. Each method throws early, inside its try, when
 * LicenseState is invalid or no token is stored, and sends server_key plus, except for the general
 * listing, a type field. Both listing methods pass the response to ParseStoryResponse. The others
 * deserialize the body themselves: they return 200 with the model when its Status is 200,
 * otherwise 400 with an ErrorObject after logging. Every exception becomes a 404 tuple holding
 * "Error - " and the message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using MimeTypes;
using Newtonsoft.Json;
using GaldaLia.Classes.Funding;
using GaldaLia.Classes.Global;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        //============================================== Funding ==============================================

        public static partial class Funding
        {
            /// <summary>
            /// Sends only server_key, limit and offset, with no type field, passing limit and
            /// offset through as the caller's strings.
            /// </summary>
            public static async Task<(int respond, object result)> FetchFundingAsync(string limit, string offset)
            {
                try
                {
                    // Both checks throw inside the try with messages built by BinaryD, so they
                    // come back as 404 tuples rather than reaching the caller as exceptions.
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("No_Internet"));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Language_error"));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string,string>("server_key",InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string,string>("limit",limit),
                        new KeyValuePair<string,string>("offset",offset),
                    });

                    var onResult = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.CrowdfundingUrl + Current.AccessToken, formContent), 4);

                    // Parsing runs on the thread pool through Task.Run, and its tuple is returned
                    // unchanged, so the 200/400 rules here are those of ParseStoryResponse.
                    return await Task.Run(() => ApiResponseParser.ParseStoryResponse(onResult));
                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception, "/crowdfunding", "FetchFundingAsync", 210);
                    return (404, "Error - " + exception.Message);
                }
            }

            /// <summary>
            /// Sends the same paging fields as FetchFundingAsync plus type "my_crowdfunding" and
            /// the given userId.
            /// </summary>
            public static async Task<(int respond, object result)> FetchMyFundingAsync(string userId, string limit, string offset)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("No_Internet"));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Language_error"));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string,string>("server_key",InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string,string>("type","my_crowdfunding"),
                        new KeyValuePair<string,string>("user_id",userId),
                        new KeyValuePair<string,string>("limit",limit),
                        new KeyValuePair<string,string>("offset",offset),
                    });

                    var onResult = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.CrowdfundingUrl + Current.AccessToken, formContent), 4);

                    return await Task.Run(() => ApiResponseParser.ParseStoryResponse(onResult));
                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception, "/crowdfunding", "FetchMyFundingAsync", 265);
                    return (404, "Error - " + exception.Message);
                }
            }

            /// <summary>
            /// Uses multipart content instead of a url-encoded form because the file at filePath is
            /// uploaded as the "poster" part next to the text fields.
            /// </summary>
            public static async Task<(int respond, object result)> CreateFundingAsync(string title, string description, string amount, string filePath)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("No_Internet"));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Language_error"));

                    var keyValues = new List<KeyValuePair<string, string>>()
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "create"),
                        new KeyValuePair<string, string>("title", title),
                        new KeyValuePair<string, string>("description", description),
                        new KeyValuePair<string, string>("amount", amount),
                    };

                    // The file is opened before any network call, so a missing or unreadable path
                    // throws here and yields 404 without contacting the server.
                    var fileStream = File.OpenRead(filePath);
                    // The extension is the text after the last dot of the last backslash-separated
                    // segment. For example, "C:\pics\cover.png" gives segment "cover.png",
                    // extension "png" and file name "cover.png". A path with no backslash is taken
                    // whole as that segment.
                    var mimeType = MimeTypeMap.GetMimeType(filePath.Split('\\').Last().Split('.').Last());
                    var fileName = filePath.Split('\\').Last();

                    var fileContent = new StreamContent(fileStream);
                    fileContent.Headers.ContentType = new MediaTypeHeaderValue(mimeType);
                    fileContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                    { Name = "poster", FileName = fileName };

                    // A new Guid string serves as the multipart boundary for each request.
                    var formContent = new MultipartFormDataContent(Guid.NewGuid().ToString());
                    // Each text field becomes its own StringContent part named by its key, and all
                    // of them are added before the file part.
                    foreach (var item in keyValues)
                        formContent.Add(new StringContent(item.Value), item.Key);
                    formContent.Add(fileContent);

                    // A request message is built explicitly so the Accept header is set on this
                    // request alone, not on ApiResponseParser.Client.
                    var request = new HttpRequestMessage
                    {
                        RequestUri = new Uri(InitializeWoWonder.ApiEndpoints.CrowdfundingUrl + Current.AccessToken),
                        Method = HttpMethod.Post,
                        Content = formContent
                    };
                    request.Headers.Add("Accept", "application/json");

                    // SendAsync is called while the argument is evaluated, so ExecuteWithRetry
                    // receives an already started task rather than the delegate the other methods
                    // pass.
                    var onResult = await ApiResponseParser.ExecuteWithRetry(ApiResponseParser.Client.SendAsync(request), 4);

                    var respondString = await onResult.Content.ReadAsStringAsync();

                    // Success depends on Status inside the body, not on the HTTP code. A null
                    // result from an empty body falls through to the error branch.
                    var data = JsonConvert.DeserializeObject<CreateFundingObject>(respondString);
                    if (data?.Status == 200)
                    {
                        // This second state check after a 200 reply means a server success can
                        // still end as a 404 tuple.
                        if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("No_Internet"));
                        return (200, data);
                    }

                    var respond = JsonConvert.DeserializeObject<ErrorObject>(respondString);

                    // The multipart form and the raw reply go to SendMultipartAsync, where the
                    // url-encoded methods use SendFormUrlEncodedAsync.
                    await ApiTraceLogger.SendMultipartAsync(formContent, respondString, "/create-funding");

                    return (400, respond);
                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception, "/create-funding", "CreateFundingAsync", 166);
                    return (404, "Error - " + exception.Message);
                }
            }

            /// <summary>
            /// Sends id, the new title, description and amount, and type "edit". A 200 reply is
            /// returned without the second state check that CreateFundingAsync makes.
            /// </summary>
            public static async Task<(int respond, object result)> EditFundingAsync(string id, string title, string description, string amount)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("No_Internet"));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Language_error"));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string,string>("id",id),
                        new KeyValuePair<string,string>("title",title),
                        new KeyValuePair<string,string>("description",description),
                        new KeyValuePair<string,string>("amount",amount),
                        new KeyValuePair<string,string>("server_key",InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string,string>("type","edit"),
                    });

                    var onResult = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.CrowdfundingUrl + Current.AccessToken, formContent), 4);

                    var respondString = await onResult.Content.ReadAsStringAsync();

                    // The reply is read as a CreateFundingObject, the same model used for create.
                    // Null or a non-200 Status leads to the ErrorObject path, where the 400 result
                    // itself may be null.
                    var data = JsonConvert.DeserializeObject<CreateFundingObject>(respondString);
                    if (data?.Status == 200)
                    {
                        return (200, data);
                    }

                    var respond = JsonConvert.DeserializeObject<ErrorObject>(respondString);

                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respondString, "/crowdfunding");

                    return (400, respond);
                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception, "/crowdfunding", "EditFundingAsync", 363);
                    return (404, "Error - " + exception.Message);
                }
            }

            /// <summary>
            /// Sends type "pay_crowdfunding_amount" with the entry id and the amount as strings,
            /// and reads a 200 reply as a CreateFundingObject.
            /// </summary>
            public static async Task<(int respond, object result)> FundingPayAsync(string id, string amount)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("No_Internet"));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Language_error"));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string,string>("id",id),
                        new KeyValuePair<string,string>("amount",amount),
                        new KeyValuePair<string,string>("server_key",InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string,string>("type","pay_crowdfunding_amount"),
                    });

                    var onResult = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.CrowdfundingUrl + Current.AccessToken, formContent), 4);

                    var respondString = await onResult.Content.ReadAsStringAsync();

                    var data = JsonConvert.DeserializeObject<CreateFundingObject>(respondString);
                    if (data?.Status == 200)
                    {
                        return (200, data);
                    }

                    var respond = JsonConvert.DeserializeObject<ErrorObject>(respondString);

                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respondString, "/crowdfunding");

                    return (400, respond);
                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception, "/crowdfunding", "FundingPayAsync", 404);
                    return (404, "Error - " + exception.Message);
                }
            }

            /// <summary>
            /// A 200 reply is parsed as a FundingObject, not a CreateFundingObject, so callers of
            /// delete get that model on success.
            /// </summary>
            public static async Task<(int respond, object result)> DeleteFundingAsync(string id)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("No_Internet"));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Language_error"));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string,string>("id",id),
                        new KeyValuePair<string,string>("server_key",InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string,string>("type","delete"),

                    });

                    var onResult = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.CrowdfundingUrl + Current.AccessToken, formContent), 4);

                    var respondString = await onResult.Content.ReadAsStringAsync();

                    var data = JsonConvert.DeserializeObject<FundingObject>(respondString);
                    if (data?.Status == 200)
                    {
                        return (200, data);
                    }

                    var respond = JsonConvert.DeserializeObject<ErrorObject>(respondString);

                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respondString, "/crowdfunding");

                    return (400, respond);
                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception, "/crowdfunding", "DeleteFundingAsync", 291);
                    return (404, "Error - " + exception.Message);
                }
            }

            /// <summary>
            /// Sends type "get_specefic_crowdfunding" exactly as written, with the id, and returns
            /// a FundingObject when Status is 200.
            /// </summary>
            public static async Task<(int respond, object result)> GetFundingByIdAsync(string id)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("No_Internet"));
                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Language_error"));

                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string,string>("id",id),
                        new KeyValuePair<string,string>("server_key",InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string,string>("type","get_specefic_crowdfunding"),
                    });

                    var onResult = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.CrowdfundingUrl + Current.AccessToken, formContent), 4);

                    var respondString = await onResult.Content.ReadAsStringAsync();

                    var data = JsonConvert.DeserializeObject<FundingObject>(respondString);
                    if (data?.Status == 200)
                    {
                        return (200, data);
                    }

                    var respond = JsonConvert.DeserializeObject<ErrorObject>(respondString);

                    // The form, including server_key, and the raw reply are logged under
                    // "/crowdfunding" before the 400 tuple is returned.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respondString, "/crowdfunding");

                    return (400, respond);
                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception, "/crowdfunding", "GetFundingByIdAsync", 316);
                    return (404, "Error - " + exception.Message);
                }
            }
        }
    }
}
