/*
 * Three parsers turn an HTTP response into a (Code, T) pair, each with its own payload type: page
 * messages, post or user data. Each reads the body as a stream through a JsonTextReader and
 * deserializes at every StartObject token it meets. The first object whose Status is 200 is
 * returned with code 200. If none matches, the body is read again as a string into an ErrorObject
 * with code 400. Any exception is logged and gives code 404 with a message string, so callers must
 * check Code before casting T.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.PageChat;
using GaldaLia.Classes.Posts;
using GaldaLia.Classes.User;

internal static partial class ApiResponseParser
{
    /// <summary>
    /// Returns PageMessagesObject on success; the HTTP status of the response itself is never
    /// consulted, only the Status field inside the JSON.
    /// </summary>
    public static async Task<(int Code, object T)> ParseMediaResponse(HttpResponseMessage response)
    {
        try
        {
            await using var streamHttp = await response.Content.ReadAsStreamAsync();

            using var reader = new StreamReader(streamHttp);

            await using var json = new JsonTextReader(reader);

            // Deserialize reads the whole object at the current StartObject, so nested objects are
            // never tested on their own and the loop resumes after that object.
            while (await json.ReadAsync())
                if (json.TokenType == JsonToken.StartObject)
                {
                    var data = JsonSerializer.CreateDefault().Deserialize<PageMessagesObject>(json);

                    // A non-200 Status, for example 401, does not end the method; the loop keeps
                    // looking for a later top-level object.
                    if (data?.Status == 200)
                    {
                        ApiTraceLogger.ValidateLicense();
                        streamHttp.Close();
                        reader.Close();
                        json.Close();

                        return (200, data);
                    }
                }

            // Reached whenever no object carried Status 200, including an empty body or one with
            // no object at all.
            var error = JsonConvert.DeserializeObject<ErrorObject>(await response.Content.ReadAsStringAsync());
            return (400, error);
        }
        catch (Exception e)
        {
            ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 62689), ResourceStringDecoder.DecodeString("", 59972), 600);
            // T holds a string here rather than a response object.
            return (404, "Exception" + e.Message);
        }
    }

    /// <summary>
    /// Follows the same steps as ParseMediaResponse, with PostObject as the success type.
    /// </summary>
    public static async Task<(int Code, object T)> ParseLoginResponse(HttpResponseMessage response)
    {
        try
        {
            await using var streamHttp = await response.Content.ReadAsStreamAsync();

            using var reader = new StreamReader(streamHttp);

            await using var json = new JsonTextReader(reader);

            while (await json.ReadAsync())
                if (json.TokenType == JsonToken.StartObject)
                {
                    var data = JsonSerializer.CreateDefault().Deserialize<PostObject>(json);

                    if (data?.Status == 200)
                    {
                        ApiTraceLogger.ValidateLicense();
                        streamHttp.Close();
                        reader.Close();
                        json.Close();

                        return (200, data);
                    }
                }

            var error = JsonConvert.DeserializeObject<ErrorObject>(await response.Content.ReadAsStringAsync());
            return (400, error);
        }
        catch (Exception e)
        {
            ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 59624), ResourceStringDecoder.DecodeString("", 63687), 147);
            return (404, "Exception" + e.Message);
        }
    }

    /// <summary>
    /// Follows the same steps again, with GetUserDataObject as the success type.
    /// </summary>
    public static async Task<(int Code, object T)> ParseChatResponse(HttpResponseMessage response)
    {
        try
        {
            await using var streamHttp = await response.Content.ReadAsStreamAsync();

            using var reader = new StreamReader(streamHttp);

            await using var json = new JsonTextReader(reader);

            while (await json.ReadAsync())
                if (json.TokenType == JsonToken.StartObject)
                {
                    var data = JsonSerializer.CreateDefault().Deserialize<GetUserDataObject>(json);

                    if (data?.Status == 200)
                    {
                        ApiTraceLogger.ValidateLicense();
                        streamHttp.Close();
                        reader.Close();
                        json.Close();

                        return (200, data);
                    }
                }

            var error = JsonConvert.DeserializeObject<ErrorObject>(await response.Content.ReadAsStringAsync());
            return (400, error);
        }
        catch (Exception e)
        {
            ApiTraceLogger.LogException(e, ResourceStringDecoder.DecodeString("", 61607), ResourceStringDecoder.DecodeString("", 58674), 238);
            return (404, "Exception" + e.Message);
        }
    }
}
