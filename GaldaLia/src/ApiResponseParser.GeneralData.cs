/*
 * Parses HTTP response bodies from the API into typed result objects, using one shared pattern in
 * each of the three methods that differs only in the target type and the text of the error
 * message. Each method streams the body through a JsonTextReader and deserializes the first
 * top-level object it meets. An object whose Status field is 200 triggers
 * ApiTraceLogger.ValidateLicense and is returned with code 200. Otherwise the whole body is read
 * again as a string and parsed as an ErrorObject with code 400. Any exception is logged and turned
 * into code 404 with a message string.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;

internal static partial class ApiResponseParser
{
    #region Global Page

    /// <summary>
    /// The result is typed as object, so callers must check the code before casting: 200 carries a
    /// GetGeneralDataObject, 400 an ErrorObject and 404 a string.
    /// </summary>
    public static async Task<(int respondCode, object result)> GetGeneralData(HttpResponseMessage response)
    {
        try
        {
            await using Stream stream = await response.Content.ReadAsStreamAsync();
            string toString = "";

            using (StreamReader streamReader = new StreamReader(stream))
            await using (JsonTextReader reader = new JsonTextReader(streamReader))
            {
                while (await reader.ReadAsync())
                {
                    // Deserialize consumes the entire object, nested ones included, so an inner
                    // object never reaches this check by itself; the loop only resumes with tokens
                    // after that object.
                    if (reader.TokenType == JsonToken.StartObject)
                    {
                        GetGeneralDataObject data = JsonSerializer.CreateDefault().Deserialize<GetGeneralDataObject>(reader);

                        // This compares the Status field inside the JSON body, not the HTTP status
                        // code, and a null result fails the check, so the loop goes on reading.
                        if (data?.Status == 200)
                        {
                            // Runs only on a successful parse, before the streams are closed and
                            // the data is returned; an exception thrown here ends in the 404
                            // branch.
                            ApiTraceLogger.ValidateLicense();

                            stream.Close();
                            streamReader.Close();
                            reader.Close();
                            return (200, data);
                        }
                    }
                }

                // Reached when no object had Status 200, and it returns 400 whatever the actual
                // HTTP status was.
                toString = await response.Content.ReadAsStringAsync();
                var obj = JsonConvert.DeserializeObject<ErrorObject>(toString);
                return (400, obj);
            }

        }
        catch (Exception exception)
        {
            ApiTraceLogger.LogException(exception);
            // The method name in the message marks which parser failed, because the three methods
            // share the same catch shape.
            return (404, "BriteRioDataParser >> GetGeneralData " + exception.Message);
        }
    }

    #endregion

    #region Groups

    /// <summary>
    /// Same flow as GetGeneralData, but it deserializes a GroupMessagesObject on success.
    /// </summary>
    public static async Task<(int respondCode, object result)> GetGroupMessage(HttpResponseMessage response)
    {
        try
        {
            await using Stream stream = await response.Content.ReadAsStreamAsync();
            string toString = "";

            using (StreamReader streamReader = new StreamReader(stream))
            await using (JsonTextReader reader = new JsonTextReader(streamReader))
            {
                while (await reader.ReadAsync())
                {
                    if (reader.TokenType == JsonToken.StartObject)
                    {
                        GaldaLia.Classes.GroupChat.GroupMessagesObject data = JsonSerializer.CreateDefault().Deserialize<GaldaLia.Classes.GroupChat.GroupMessagesObject>(reader);

                        if (data?.Status == 200)
                        {
                            ApiTraceLogger.ValidateLicense();

                            stream.Close();
                            streamReader.Close();
                            reader.Close();
                            return (200, data);
                        }
                    }
                }

                toString = await response.Content.ReadAsStringAsync();
                var obj = JsonConvert.DeserializeObject<ErrorObject>(toString);
                return (400, obj);
            }

        }
        catch (Exception exception)
        {
            ApiTraceLogger.LogException(exception);
            return (404, "BriteRioDataParser >> GetGroupMessage " + exception.Message);
        }
    }

    #endregion

    #region Users

    /// <summary>
    /// Same flow as GetGeneralData, but it deserializes a GetFriendsObject on success, an
    /// ErrorObject on failure and a message string on exception.
    /// </summary>
    public static async Task<(int respondCode, object result)> GetFriends(HttpResponseMessage response)
    {
        try
        {
            await using Stream stream = await response.Content.ReadAsStreamAsync();
            string toString = "";

            using (StreamReader streamReader = new StreamReader(stream))
            await using (JsonTextReader reader = new JsonTextReader(streamReader))
            {
                while (await reader.ReadAsync())
                {
                    if (reader.TokenType == JsonToken.StartObject)
                    {
                        GaldaLia.Classes.User.GetFriendsObject data = JsonSerializer.CreateDefault().Deserialize<GaldaLia.Classes.User.GetFriendsObject>(reader);

                        if (data?.Status == 200)
                        {
                            ApiTraceLogger.ValidateLicense();

                            stream.Close();
                            streamReader.Close();
                            reader.Close();
                            return (200, data);
                        }
                    }
                }

                toString = await response.Content.ReadAsStringAsync();
                var obj = JsonConvert.DeserializeObject<ErrorObject>(toString);
                return (400, obj);
            }

        }
        catch (Exception exception)
        {
            ApiTraceLogger.LogException(exception);
            return (404, "BriteRioDataParser >> GetFriends " + exception.Message);
        }
    }

    #endregion
}
