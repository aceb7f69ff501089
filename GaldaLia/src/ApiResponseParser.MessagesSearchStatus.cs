/*
 * Three parsers turn an HTTP answer into a code and a result. Each scans the JSON stream object by
 * object and returns 200 with the first object that passes its test. When no object passes, it
 * returns 400 with the whole body read as ErrorObject. When anything throws, it returns 404 with
 * the exception's message. They differ in the type they read and the test they apply, and
 * ParseMessageListResponse alone first requires a recorded login; every success calls
 * ApiTraceLogger.ValidateLicense before returning.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using GaldaLia;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Message;
using GaldaLia.Classes.User;

internal static partial class ApiResponseParser
{
    public async static Task<(int Code, object Respond)> ParseMessageListResponse(HttpResponseMessage response)
    {
        try
        {
            // Refuses before reading anything when no login is recorded; the throw lands in the
            // catch below, so the caller gets a 404 result and the message, not an exception.
            if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD("Q30f"));

            await using var stream = await response.Content.ReadAsStreamAsync();
            using var reader = new StreamReader(stream);
            await using (var jsonReader = new JsonTextReader(reader))
            {
                // For an answer made of one top-level object, the first StartObject is the whole
                // body and Deserialize consumes it, so one object decides the result; if it fails
                // the test, the loop reads on to the end of the stream.
                while (await jsonReader.ReadAsync())
                {
                    if (jsonReader.TokenType != JsonToken.StartObject) continue;

                    // Load each object from the stream and do "something" with it
                    var obj = JsonSerializer.CreateDefault().Deserialize<UserMessagesObject>(jsonReader);
                    // The body's own Status field decides success, whatever the HTTP status was;
                    // an object whose Status is 400, or a null object, keeps the loop going and
                    // ends as an error result.
                    if (obj?.Status == 200)
                    {
                        ApiTraceLogger.ValidateLicense();

                        stream.Close();
                        reader.Close();
                        jsonReader.Close();
                        return (200, obj);
                    }
                }

                // The stream has already been read to its end, so this reads the body a second
                // time as text; that relies on the content being buffered so it can be read again.
                var json = await response.Content.ReadAsStringAsync();
                var e = JsonConvert.DeserializeObject<ErrorObject>(json);
                return (400, e);
            }
        }
        catch (Exception exception)
        {
            ApiTraceLogger.LogException(exception);
            // A 404 code here means parsing or the login check threw, not that the server answered
            // 404; the result holds only the exception's text.
            return (404, "" + exception.Message);
        }
    }

    public async static Task<(int Code, object Respond)> ParseSearchResponse(HttpResponseMessage response)
    {
        try
        {
            await using var stream = await response.Content.ReadAsStreamAsync();
            using var reader = new StreamReader(stream);
            await using (var jsonReader = new JsonTextReader(reader))
            {
                while (await jsonReader.ReadAsync())
                {
                    if (jsonReader.TokenType != JsonToken.StartObject) continue;

                    // Load each object from the stream and do "something" with it
                    var obj = JsonSerializer.CreateDefault().Deserialize<GetSearchObject>(jsonReader);
                    if (obj?.Status == 200)
                    {
                        ApiTraceLogger.ValidateLicense();

                        stream.Close();
                        reader.Close();
                        jsonReader.Close();
                        return (200, obj);
                    }
                }

                var json = await response.Content.ReadAsStringAsync();
                var e = JsonConvert.DeserializeObject<ErrorObject>(json);
                return (400, e);
            }
        }
        catch (Exception exception)
        {
            ApiTraceLogger.LogException(exception);
            return (404, "" + exception.Message);
        }
    }

    public async static Task<(int Code, object Respond)> ParseStatusResponse(HttpResponseMessage response)
    {
        try
        {
            await using var stream = await response.Content.ReadAsStreamAsync();
            using var reader = new StreamReader(stream);
            await using (var jsonReader = new JsonTextReader(reader))
            {
                while (await jsonReader.ReadAsync())
                {
                    if (jsonReader.TokenType != JsonToken.StartObject) continue;

                    // Load each object from the stream and do "something" with it
                    var obj = JsonSerializer.CreateDefault().Deserialize<StatusResponse>(jsonReader);
                    // A StatusResponse is tested by its recaptcha_lang field instead of a Status
                    // field; any non-empty value counts as a valid answer.
                    if (!string.IsNullOrEmpty(obj?.recaptcha_lang))
                    {
                        ApiTraceLogger.ValidateLicense();

                        stream.Close();
                        reader.Close();
                        jsonReader.Close();
                        return (200, obj);
                    }
                }

                var json = await response.Content.ReadAsStringAsync();
                var e = JsonConvert.DeserializeObject<ErrorObject>(json);
                return (400, e);
            }
        }
        catch (Exception exception)
        {
            ApiTraceLogger.LogException(exception);
            return (404, "" + exception.Message);
        }
    }
}
