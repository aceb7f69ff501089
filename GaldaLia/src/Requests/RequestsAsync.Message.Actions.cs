/*
 * Wraps seven message actions (reacting, pinning, listing pins, favoriting, listing favorites,
 * forwarding and a listening call on one message) as form posts to the chat API, all following one
 * pipeline. Every method first checks the shared Current.AccessToken and ClientId.UserId, throwing
 * before any network work if either is missing, then builds a form that starts with the caller's
 * user_id. The form is posted to an endpoint string with the access token appended, through
 * ApiResponseParser.ExecuteWithRetry, and the reply body is parsed as JSON into a method-specific
 * result type. Each method returns a tuple whose code it picks itself rather than copying from
 * HTTP: 200 with the parsed object, 400 with an ErrorObject or null, or 404 with a text message.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using static GaldaLia.InitializeWoWonder;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Message
        {
            //========================= Function Message ======================== 

            //React Message 
            /* ==== Example ==== 
            var (apiStatus, respond) = await RequestsAsync.Message.ReactMessageAsync(messageId, "Message");
            if (apiStatus == 200)
            {
                if (respond is MessageObject result)
                {
                    long messageId = result?.MessageData.Id;
                }
            }
            else if (apiStatus == 400)
            {
                if (respond is ErrorObject error)
                {
                   string errortext = error.Error.ErrorText;
                }
            }
            else if (apiStatus == 404)
            {
                string errortext = respond.ToString();
            }
            */
            public static async Task<(int apiStatus, object respond)> ReactMessageAsync(string id, string reaction)
            {
                // Both guards sit outside the try block, so a missing token or user id reaches the
                // caller as a thrown exception instead of a 404 tuple. Current.AccessToken and
                // ClientId.UserId must be set before any method here is called.
                if (Current.AccessToken == null) throw new Exception(ExceptionText.TokenValidationText);
                // The user id check uses IsNullOrEmpty and rejects both null and empty, while the
                // token check above tests for null only.
                if (string.IsNullOrEmpty(ClientId.UserId)) throw new Exception(ExceptionText.TokenValidationTextEmpty);

                // From here on, any exception is caught below and returned as a value. The caller
                // never sees it thrown.
                try
                {
                    // FormUrlEncodedContent escapes each value, so the reaction text is passed
                    // through exactly as the caller gave it, with no checks on its content.
                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", ClientId.UserId),
                        new KeyValuePair<string, string>("message_id", id),
                        new KeyValuePair<string, string>("reaction", reaction),
                    });

                    // The post is wrapped in a lambda so that ExecuteWithRetry makes the call
                    // itself, with 4 passed as its second argument. The token is concatenated
                    // directly onto ApiEndpoints.ReactMessage with no separator added here.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.ReactMessage + Current.AccessToken, formContent), 4).ConfigureAwait(false);
                    // A null response from the helper becomes (400, null), so a caller cannot
                    // assume that every 400 carries an ErrorObject.
                    if (response != null)
                    {
                        // The body is read as text whatever the HTTP status was, so an error page
                        // from the server also goes into the JSON parse below.
                        string sResponse = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                        // Success is decided only by the Status field inside the JSON, never by
                        // the HTTP status code. A body that is not valid JSON makes Newtonsoft
                        // throw here, and the catch turns that into a 404.
                        var result = JsonConvert.DeserializeObject<MessageObject>(sResponse);
                        if (result?.Status == 200)
                        { 
                            return (200, result);
                        }
                        else
                        {
                            // The same body is parsed a second time, now as ErrorObject, so any
                            // Status other than 200, or a missing one, yields code 400 with
                            // whatever error data the server sent.
                            var error = JsonConvert.DeserializeObject<ErrorObject>(sResponse);
                            // Only this failure path hands the sent form and the raw reply text to
                            // ApiTraceLogger. The 200 path and the null-response path skip it.
                            await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, sResponse);
                            return (400, error);
                        }
                    }
                    else
                        return (400, null);
                    
                }
                catch (Exception exception)
                {
                    // Anything thrown inside the try is logged and returned as code 404 with a
                    // string. This covers the network call, reading the body and parsing the JSON,
                    // so 404 here means a client-side failure, not a missing resource.
                    ApiTraceLogger.LogException(exception);
                    return (404, "Data error: " + exception.Message);
                }
            }
             
            //Pin Message  
            /* ==== Example ==== 
            var (apiStatus, respond) = await RequestsAsync.Message.PinMessageAsync(messageId,chatId,pin,type);
            if (apiStatus == 200)
            {
                if (respond is MessageObject result)
                {
                    long messageId = result?.MessageData.Id;
                }
            }
            else if (apiStatus == 400)
            {
                if (respond is ErrorObject error)
                {
                   string errortext = error.Error.ErrorText;
                }
            }
            else if (apiStatus == 404)
            {
                string errortext = respond.ToString();
            }
            */
            public static async Task<(int apiStatus, object respond)> PinMessageAsync(string messageId, string chatId, string pin, string type)
            {
                // The same guards as in the reaction call, again outside the try, so a missing
                // token or user id still throws to the caller.
                if (Current.AccessToken == null) throw new Exception(ExceptionText.TokenValidationText);
                if (string.IsNullOrEmpty(ClientId.UserId)) throw new Exception(ExceptionText.TokenValidationTextEmpty);

                try
                {
                    // chat_type is derived from chatId. An id containing the letter g, such as
                    // "g15", is sent as "group", and one like "15" is sent as "user". chatId
                    // itself is not included in the form. A null chatId throws inside the try and
                    // comes back as a 404 tuple.
                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", ClientId.UserId),
                        new KeyValuePair<string, string>("message_id", messageId),
                        new KeyValuePair<string, string>("pin", pin),
                        new KeyValuePair<string, string>("type", type),
                        new KeyValuePair<string, string>("chat_type", chatId.Contains("g") ? "group" : "user"),
                    });

                    // The same post pattern as the reaction call, aimed at
                    // ApiEndpoints.PinMessage. pin and type are forwarded exactly as the caller
                    // supplied them, with no checks here.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.PinMessage + Current.AccessToken, formContent), 4).ConfigureAwait(false);
                    if (response != null)
                    {
                        string sResponse = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                        // A pin reply is read as MessageObject, the same type the reaction and
                        // listening calls use.
                        var result = JsonConvert.DeserializeObject<MessageObject>(sResponse);
                        if (result?.Status == 200)
                        {
                            return (200, result);
                        }
                        else
                        {
                            var error = JsonConvert.DeserializeObject<ErrorObject>(sResponse);
                            // As in the reaction call, only a non-200 Status reaches the trace
                            // logger, which receives the form, including chat_type, and the raw
                            // reply.
                            await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, sResponse);
                            return (400, error);
                        }
                    }
                    else
                        return (400, null);

                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception);
                    return (404, "Data error: " + exception.Message);
                }
            }
            
            //Pin list
            /* ==== Example ==== 
            var (apiStatus, respond) = await RequestsAsync.Message.GetPinMessageAsync(chatId);
            if (apiStatus == 200)
            {
                if (respond is PinnedMessagesObject result)
                {
                   List<PinnedMessageDataObject> pinList = result?.PinMessage;
                }
            }
            else if (apiStatus == 400)
            {
                if (respond is ErrorObject error)
                {
                   string errortext = error.Error.ErrorText;
                }
            }
            else if (apiStatus == 404)
            {
                string errortext = respond.ToString();
            }
            */
            public static async Task<(int apiStatus, object respond)> GetPinMessageAsync(string chatId)
            {
                // The same guards as the other calls. The method takes just a chat id.
                if (Current.AccessToken == null) throw new Exception(ExceptionText.TokenValidationText);
                if (string.IsNullOrEmpty(ClientId.UserId)) throw new Exception(ExceptionText.TokenValidationTextEmpty);

                try
                {
                    // Unlike the pin call, chatId is sent as is in the id field and chat_type is
                    // not sent, so group and user ids are not told apart here.
                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", ClientId.UserId),
                        new KeyValuePair<string, string>("id", chatId), 
                    });

                    // Posts to ApiEndpoints.GetPinMessage, using the same retry helper and the
                    // same argument of 4 as every other action in this class.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.GetPinMessage + Current.AccessToken, formContent), 4).ConfigureAwait(false);
                    if (response != null)
                    {
                        string sResponse = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                        // The reply is parsed as PinnedMessagesObject rather than MessageObject. A
                        // caller must therefore pattern-match on that type when handling a 200
                        // from this method.
                        var result = JsonConvert.DeserializeObject<PinnedMessagesObject>(sResponse);
                        if (result?.Status == 200)
                        {
                            return (200, result);
                        }
                        else
                        {
                            var error = JsonConvert.DeserializeObject<ErrorObject>(sResponse);
                            await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, sResponse);
                            return (400, error);
                        }
                    }
                    else
                        return (400, null);

                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception);
                    // As in the other methods, the message is "Data error: " followed by the
                    // exception's own text.
                    return (404, "Data error: " + exception.Message);
                }
            }
            
            //Favorite Message 
            /* ==== Example ==== 
            var (apiStatus, respond) = await RequestsAsync.Message.FavoriteMessageAsync(messageId,chatId,fav,type);
            if (apiStatus == 200)
            {
                if (respond is MessageObject result)
                {
                    ProMessageDataObject favoriteMessage = result.MessageData;
                }
            }
            else if (apiStatus == 400)
            {
                if (respond is ErrorObject error)
                {
                   string errortext = error.Error.ErrorText;
                }
            }
            else if (apiStatus == 404)
            {
                string errortext = respond.ToString();
            }
            */
            public static async Task<(int apiStatus, object respond)> FavoriteMessageAsync(string messageId, string chatId, string fav, string type)
            {
                // The same guards as the pin call, which this method mirrors field for field.
                if (Current.AccessToken == null) throw new Exception(ExceptionText.TokenValidationText);
                if (string.IsNullOrEmpty(ClientId.UserId)) throw new Exception(ExceptionText.TokenValidationTextEmpty);

                try
                {
                    // Mirrors the pin form with fav in place of pin. chat_type again depends only
                    // on whether chatId contains g: "g7" gives "group" and "7" gives "user".
                    // chatId itself is not sent.
                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", ClientId.UserId),
                        new KeyValuePair<string, string>("message_id", messageId),
                        new KeyValuePair<string, string>("fav", fav),
                        new KeyValuePair<string, string>("type", type),
                        new KeyValuePair<string, string>("chat_type", chatId.Contains("g") ? "group" : "user"),
                    });

                    // Posts to ApiEndpoints.FavoriteMessage. fav and type are passed through
                    // unchecked, as in the pin call.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.FavoriteMessage + Current.AccessToken, formContent), 4).ConfigureAwait(false);
                    if (response != null)
                    {
                        string sResponse = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                        // A favorite reply is parsed as MessageObject, so a caller handling both
                        // pin and favorite results can share one 200 branch.
                        var result = JsonConvert.DeserializeObject<MessageObject>(sResponse);
                        if (result?.Status == 200)
                        {
                            return (200, result);
                        }
                        else
                        {
                            var error = JsonConvert.DeserializeObject<ErrorObject>(sResponse);
                            // The failure trace includes the fav and type values sent, which helps
                            // match a rejected toggle to its request.
                            await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, sResponse);
                            return (400, error);
                        }
                    }
                    else
                        return (400, null);

                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception);
                    return (404, "Data error: " + exception.Message);
                }
            }
            
            //Favorite list
            /* ==== Example ==== 
            var (apiStatus, respond) = await RequestsAsync.Message.GetFavoriteMessageAsync(chatId);
            if (apiStatus == 200)
            {
                if (respond is FavoriteMessagesObject result)
                {
                }
            }
            else if (apiStatus == 400)
            {
                if (respond is ErrorObject error)
                {
                   string errortext = error.Error.ErrorText;
                }
            }
            else if (apiStatus == 404)
            {
                string errortext = respond.ToString();
            }
            */
            public static async Task<(int apiStatus, object respond)> GetFavoriteMessageAsync(string chatId)
            {
                // The same guards as the pin list call, which this method matches in shape.
                if (Current.AccessToken == null) throw new Exception(ExceptionText.TokenValidationText);
                if (string.IsNullOrEmpty(ClientId.UserId)) throw new Exception(ExceptionText.TokenValidationTextEmpty);

                try
                {
                    // The same two fields as the pin list request. Only the endpoint and the
                    // result type differ.
                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", ClientId.UserId),
                        new KeyValuePair<string, string>("id", chatId), 
                    });

                    // Posts to ApiEndpoints.GetFavoriteMessage with the token appended directly,
                    // as in the other calls.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.GetFavoriteMessage + Current.AccessToken, formContent), 4).ConfigureAwait(false);
                    if (response != null)
                    {
                        string sResponse = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                        // The reply is parsed as FavoriteMessagesObject. For a 200 the tuple's
                        // object is of this type, never MessageObject.
                        var result = JsonConvert.DeserializeObject<FavoriteMessagesObject>(sResponse);
                        if (result?.Status == 200)
                        {
                            return (200, result);
                        }
                        else
                        {
                            var error = JsonConvert.DeserializeObject<ErrorObject>(sResponse);
                            await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, sResponse);
                            // A non-200 Status returns the ErrorObject after the form and reply
                            // have been passed to the trace logger.
                            return (400, error);
                        }
                    }
                    else
                        return (400, null);

                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception);
                    return (404, "Data error: " + exception.Message);
                }
            }
            
            //Forward to more than one chat 
            /* ==== Example ==== 
            var (apiStatus, respond) = await RequestsAsync.Message.ForwardMessageAsync(id, recipientId);
            if (apiStatus == 200)
            {
                if (respond is ForwardObject result)
                {
                }
            }
            else if (apiStatus == 400)
            {
                if (respond is ErrorObject error)
                {
                   string errortext = error.Error.ErrorText;
                }
            }
            else if (apiStatus == 404)
            {
                string errortext = respond.ToString();
            }
            */
            public static async Task<(int apiStatus, object respond)> ForwardMessageAsync(string id, string recipientId)
            {
                // The same guards as the other calls. Here both the message id and the recipient
                // are plain strings supplied by the caller.
                if (Current.AccessToken == null) throw new Exception(ExceptionText.TokenValidationText);
                if (string.IsNullOrEmpty(ClientId.UserId)) throw new Exception(ExceptionText.TokenValidationTextEmpty);

                try
                {
                    // recipientId goes into the form as one string value. This method does not
                    // split, join or check it, so its format is entirely up to the caller.
                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", ClientId.UserId),
                        new KeyValuePair<string, string>("id", id),
                        new KeyValuePair<string, string>("recipient_id", recipientId),
                    });

                    // Posts to ApiEndpoints.ForwardMessage through the same retry helper.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.ForwardMessage + Current.AccessToken, formContent), 4).ConfigureAwait(false);
                    if (response != null)
                    {
                        string sResponse = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                        // Forward replies are parsed as ForwardObject, the only call here that
                        // uses that type.
                        var result = JsonConvert.DeserializeObject<ForwardObject>(sResponse);
                        if (result?.Status == 200)
                        {
                            return (200, result);
                        }
                        else
                        {
                            var error = JsonConvert.DeserializeObject<ErrorObject>(sResponse);
                            await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, sResponse);
                            // As elsewhere, a Status other than 200 yields 400 with the
                            // ErrorObject parsed from the same body.
                            return (400, error);
                        }
                    }
                    else
                        return (400, null);

                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception);
                    return (404, "Data error: " + exception.Message);
                }
            }
            
            //Get voice
            public static async Task<(int apiStatus, object respond)> ListeningMessageAsync(string id)
            {
                // The same guards as the other calls, thrown before the try. This method takes
                // only a message id.
                if (Current.AccessToken == null) throw new Exception(ExceptionText.TokenValidationText);
                if (string.IsNullOrEmpty(ClientId.UserId)) throw new Exception(ExceptionText.TokenValidationTextEmpty);

                try
                {
                    // Only user_id and the message id are sent, under the id field. No chat_type
                    // is derived.
                    FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("user_id", ClientId.UserId),
                        new KeyValuePair<string, string>("id", id),
                    });
                    
                    // Posts to ApiEndpoints.ListeningMessage with the token appended, using the
                    // same helper and argument as the other actions.
                    var response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(ApiEndpoints.ListeningMessage + Current.AccessToken, formContent), 4).ConfigureAwait(false);
                    if (response != null)
                    {
                        string sResponse = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                        // The reply is read as MessageObject, like the reaction, pin and favorite
                        // calls, so the same 200 handling applies.
                        var result = JsonConvert.DeserializeObject<MessageObject>(sResponse);
                        if (result?.Status == 200)
                        {
                            return (200, result);
                        }
                        else
                        {
                            var error = JsonConvert.DeserializeObject<ErrorObject>(sResponse);
                            await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, sResponse);
                            // Follows the shared failure path: trace the form and reply, then
                            // return 400 with the parsed ErrorObject.
                            return (400, error);
                        }
                    }
                    else
                        return (400, null);

                }
                catch (Exception exception)
                {
                    // Logs the exception and returns 404 with "Data error: " plus its message,
                    // matching every other method in this class.
                    ApiTraceLogger.LogException(exception);
                    return (404, "Data error: " + exception.Message);
                }
            }
        }
    }
}
