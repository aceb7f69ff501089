/*
 * Lists, creates, updates and deletes the logged-in user's addresses by posting a form to the one
 * AddressUrl and choosing the action with the "type" field. Every method first checks that the
 * licence state is logged in and that a setting is stored under AccessTokenKey. It then sends
 * "server_key" from the stored token and posts through ApiResponseParser.ExecuteWithRetry. The
 * reply becomes 200 with the parsed object, 400 with an ErrorObject, or 404 for a caught
 * exception. Error texts are read from Android string resources through Application.Context, so
 * these methods need a running Android context.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Runtime;
using InAppBilling.InAppCore;
using Newtonsoft.Json;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Address
        {
            //========================== Address ======================

            /// <summary>
            /// This API is used to get list of addresses associated with the logged in user. 
            /// </summary>
            public static async Task<(int apiStatus, object respond)> GetAddressListAsync(string limit = "15", string offset = "0")
            {
                // The guards throw rather than return, so both failures pass through the one catch
                // block and come back as 404 with a localized message.
                try
                {
                    // These address calls check IsLoggedIn, whereas the story requests check
                    // IsValid.
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new System.Exception(InitializeWoWonder.ApiUtilities.BinaryD(Application.Context.GetText(Resource.String.Lbl_AddressInfo)));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new System.Exception(InitializeWoWonder.ApiUtilities.BinaryD(Application.Context.GetText(Resource.String.Lbl_SecretEmpty)));

                    // limit and offset are sent as strings. With the defaults, the first call asks
                    // for 15 addresses from offset 0, and the next page would pass offset "15".
                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "addresses"),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("offset", offset),
                    });

                    // The same formContent is given to each attempt, and the access token is
                    // appended to the URL.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.AddressUrl + Current.AccessToken, formContent), 4);
                    string respond = await response.Content.ReadAsStringAsync();
                    var data = JsonConvert.DeserializeObject<Classes.Address.AddressObject>(respond);
                    // There is no null check here: a body that deserializes to null throws
                    // NullReferenceException, which the catch turns into 404.
                    if (data.Status == 200)
                    {
                        // A 200 reply without an address list is reported as 404 while still
                        // carrying the parsed object, not an ErrorObject.
                        switch (data.DataAddress)
                        {
                            case null:
                                return (404, data);
                            default:
                                // Writes the number of returned addresses to the console on each
                                // successful list call.
                                Console.WriteLine(data.DataAddress.Count);
                                return (200, data);
                        }
                    }
                    else
                    {
                        // For any status other than 200, the same reply text is read again as
                        // ErrorObject, and the form and reply go to the trace logger labelled with
                        // the class name.
                        var errorMessageObject = JsonConvert.DeserializeObject<Classes.Global.ErrorObject>(respond);
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, nameof(Requests.RequestsAsync));
                        return (400, errorMessageObject);
                    }
                }
                catch (Exception e)
                {
                    // The exception is logged with the class name and a resource text as context.
                    ApiTraceLogger.LogException(e, nameof(Requests.RequestsAsync), Application.Context.GetText(Resource.String.Lbl_AddressInfo));
                    // The result is the localized error label followed by the exception message,
                    // so respond is a plain string here.
                    return (404, Application.Context.GetText(Resource.String.Lbl_Error) + e.Message);
                }
            }

            /// <summary>
            /// This API is used to insert a address of the logged in user.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> CreateAddressAsync(string name, string phone, string country, string city, string zip, string address)
            {
                try
                {
                    // The message comes from the Lbl_DeleteAddress resource, the same one the
                    // catch of this method logs with.
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new System.Exception(InitializeWoWonder.ApiUtilities.BinaryD(Application.Context.GetText(Resource.String.Lbl_DeleteAddress)));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new System.Exception(InitializeWoWonder.ApiUtilities.BinaryD(Application.Context.GetText(Resource.String.Lbl_SecretEmpty)));

                    // "create" selects insertion, and all six fields are sent exactly as given,
                    // with no local validation of empty or null values.
                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "create"),
                        new KeyValuePair<string, string>("name", name),
                        new KeyValuePair<string, string>("phone", phone),
                        new KeyValuePair<string, string>("country", country),
                        new KeyValuePair<string, string>("city", city),
                        new KeyValuePair<string, string>("zip", zip),
                        new KeyValuePair<string, string>("address", address),
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.AddressUrl + Current.AccessToken, formContent), 4);
                    string respond = await response.Content.ReadAsStringAsync();
                    // Success is read as CreateAddressObject, the same type the update call
                    // parses.
                    var data = JsonConvert.DeserializeObject<Classes.Address.CreateAddressObject>(respond);
                    if (data.Status == 200)
                    {
                        return (200, data);
                    }
                    else
                    {
                        var errorMessageObject = JsonConvert.DeserializeObject<Classes.Global.ErrorObject>(respond);
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, nameof(Requests.RequestsAsync));
                        return (400, errorMessageObject);
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, nameof(Requests.RequestsAsync), Application.Context.GetText(Resource.String.Lbl_DeleteAddress));
                    return (404, Application.Context.GetText(Resource.String.Lbl_Error) + e.Message);
                }
            }

            /// <summary>
            /// This API is used to update a address of the logged in user.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> EditAddressAsync(string id, string name, string phone, string country, string city, string zip, string address)
            {
                try
                {
                    // The message comes from Lbl_UpdateAddress, matching the catch of this method.
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new System.Exception(InitializeWoWonder.ApiUtilities.BinaryD(Application.Context.GetText(Resource.String.Lbl_UpdateAddress)));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new System.Exception(InitializeWoWonder.ApiUtilities.BinaryD(Application.Context.GetText(Resource.String.Lbl_SecretEmpty)));

                    // "update" together with address_id picks which stored address the server
                    // changes; the other fields carry its new values.
                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "update"),
                        new KeyValuePair<string, string>("address_id", id),
                        new KeyValuePair<string, string>("name", name),
                        new KeyValuePair<string, string>("phone", phone),
                        new KeyValuePair<string, string>("country", country),
                        new KeyValuePair<string, string>("city", city),
                        new KeyValuePair<string, string>("zip", zip),
                        new KeyValuePair<string, string>("address", address),
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.AddressUrl + Current.AccessToken, formContent), 4);
                    string respond = await response.Content.ReadAsStringAsync();
                    // Update replies use the create type, so create and update return the same
                    // shape on 200.
                    var data = JsonConvert.DeserializeObject<Classes.Address.CreateAddressObject>(respond);
                    if (data.Status == 200)
                    {
                        return (200, data);
                    }
                    else
                    {
                        var errorMessageObject = JsonConvert.DeserializeObject<Classes.Global.ErrorObject>(respond);
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, nameof(Requests.RequestsAsync));
                        return (400, errorMessageObject);
                    }
                }
                catch (Exception e)
                {
                    // Failures are logged with the Lbl_UpdateAddress text as context.
                    ApiTraceLogger.LogException(e, nameof(Requests.RequestsAsync), Application.Context.GetText(Resource.String.Lbl_UpdateAddress));
                    return (404, Application.Context.GetText(Resource.String.Lbl_Error) + e.Message);
                }
            }

            /// <summary>
            /// This API is used to delete a address of the logged in user.
            /// </summary>
            public static async Task<(int apiStatus, object respond)> DeleteAddressesAsync(string id)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                        throw new System.Exception(InitializeWoWonder.ApiUtilities.BinaryD(Application.Context.GetText(Resource.String.Lbl_DeleteAddress)));

                    if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                        throw new System.Exception(InitializeWoWonder.ApiUtilities.BinaryD(Application.Context.GetText(Resource.String.Lbl_SecretEmpty)));

                    // Only the key, the "delete" type and the address id are sent.
                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", "delete"),
                        new KeyValuePair<string, string>("address_id", id),
                    });

                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.AddressUrl + Current.AccessToken, formContent), 4);
                    string respond = await response.Content.ReadAsStringAsync();
                    // A successful delete returns a generic MessageObject rather than an address.
                    var data = JsonConvert.DeserializeObject<Classes.Global.MessageObject>(respond);
                    if (data.Status == 200)
                    {
                        return (200, data);
                    }
                    else
                    {
                        var errorMessageObject = JsonConvert.DeserializeObject<Classes.Global.ErrorObject>(respond);
                        await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, nameof(Requests.RequestsAsync));
                        return (400, errorMessageObject);
                    }
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, nameof(Requests.RequestsAsync), Application.Context.GetText(Resource.String.Lbl_DeleteAddress));
                    return (404, Application.Context.GetText(Resource.String.Lbl_Error) + e.Message);
                }
            }
        }
    }
}
