/*
 * Posts a message text or a message delete request through the shared retrying client and maps the
 * JSON reply to a status tuple. Both methods run the same chain: license and access-token checks
 * that throw, a form built from fixed keys, and a post to an endpoint plus Current.AccessToken. A
 * MessageObject with Status 200 means success; otherwise the reply is read as an ErrorObject,
 * traced with the form and returned as 400. Thrown errors become 404 with resource text from
 * Current.Context.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using InAppBilling.InAppCore;
using us = GaldaLia.Resource.String;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Message
              {
                  /// <summary>
                  /// The tuple element names apiStatus and s are only labels; callers can
                  /// deconstruct the result under any names, as with the other (int, object)
                  /// results in Message.
                  /// </summary>
                  public static async Task<(int apiStatus, object s)> SendAsync(string text)
                  {
                      try
                      {
                          if (!ApiTraceLogger.LicenseState.IsValid)
                              throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("C$\u027dGGs\u0212ϺM%3\u0019\t\u001b\u0019m\t\u0017K@~\u0006]T\u0005Z\u0004~W]"));

                          if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                              throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("C\u001b\u001c4H\u0019~W]\u0005Y`Y《X\u0003WA"));

                          // The form holds exactly two pairs: the caller's text under text, and
                          // the value GetToken returns for the access-token key under
                          // recipient_id.
                          var multipart = new List<KeyValuePair<string, string>>();
                          multipart.Add(new KeyValuePair<string, string>("text", text));
                          multipart.Add(new KeyValuePair<string, string>("recipient_id", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)));

                          var formContent = new FormUrlEncodedContent(multipart);
                          var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.ApiSendMessageUrl + Current.AccessToken, formContent), 4);
                          var contents = await response.Content.ReadAsStringAsync();
                          var errorCode = JsonConvert.DeserializeObject<MessageObject>(contents);

                          // The check uses the Status parsed from the body. A null
                          // deserialization, as from an empty body, falls through to the error
                          // path rather than throwing here.
                          if (errorCode?.Status == 200)
                          {
                              return new ValueTuple<int, object>(200, errorCode);
                          }

                          var errorMessage = JsonConvert.DeserializeObject<ErrorObject>(contents);
                          await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, contents, nameof(SendAsync));
                          return new ValueTuple<int, object>(400, errorMessage);
                      }
                      catch (Exception e)
                      {
                          // Unlike the methods in the Post file, this passes the method name to
                          // LogException. The 404 text comes from a string resource looked up
                          // through Current.Context, so that context must be available when this
                          // catch runs.
                          ApiTraceLogger.LogException(e, nameof(SendAsync));
                          return new ValueTuple<int, object>(404, Current.Context.GetText(us.Basic_Auth_Login_JsonNotvalid_) + e.Message);
                      }
                  }

                 /// <summary>
                 /// The four caller strings are forwarded as they are under delete_multi, id, type
                 /// and extra, with no checks for empty or null values.
                 /// </summary>
                 public static async Task<(int apiStatus, object s)> DeleteAsync(string deleteMulti, string id, string deleteType, string extra)
                  {
                      try
                      {
                          if (!ApiTraceLogger.LicenseState.IsValid)
                              throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("C$\u027dGGs\u0212ϺM%3\u0019\t\u001b\u0019m\t\u0017K@~\u0006]T\u0005Z\u0004~W]"));

                          if (string.IsNullOrEmpty(InitializeWoWonder.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey)))
                              throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("C\u001b\u001c4H\u0019~W]\u0005Y`Y《X\u0003WA"));

                          var formContent = new FormUrlEncodedContent(new[]
                          {
                              new KeyValuePair<string, string>("server_key", InitializeWoWonder.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                              new KeyValuePair<string, string>("delete_multi", deleteMulti),
                              new KeyValuePair<string, string>("id", id),
                              new KeyValuePair<string, string>("type", deleteType),
                              new KeyValuePair<string, string>("extra", extra)
                          });
                          // Posts to DeleteMessagesUrl, which is a separate endpoint from the
                          // DeleteMessageEndpoint used by Delete_Message.
                          var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeWoWonder.ApiEndpoints.DeleteMessagesUrl + Current.AccessToken, formContent), 4);
                          var contents = await response.Content.ReadAsStringAsync();
                          var errorCode = JsonConvert.DeserializeObject<MessageObject>(contents);

                          if (errorCode?.Status == 200)
                          {
                              return new ValueTuple<int, object>(200, errorCode);
                          }

                          var errorMessage = JsonConvert.DeserializeObject<ErrorObject>(contents);
                          await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, contents, nameof(DeleteAsync));
                          return new ValueTuple<int, object>(400, errorMessage);
                      }
                      catch (Exception e)
                      {
                          ApiTraceLogger.LogException(e, nameof(DeleteAsync));
                          return new ValueTuple<int, object>(404, Current.Context.GetText(us.Basic_Auth_Login_JsonNotvalid_) + e.Message);
                      }
                  }
              }
    }
}
