/*
 * Turns HTTP responses from the pages, products and memories endpoints into a result paired with a
 * code. The code is 200 with the deserialized object when its status field is 200, 400 with an
 * ErrorObject parsed from the body otherwise, and 404 with an "Error " message string when any
 * exception is thrown. Each method streams the body through a JsonTextReader, deserializes from
 * the first object start it meets, and calls ApiTraceLogger.ValidateLicense only on success. Only
 * the pages method first requires ApiTraceLogger.LicenseState.IsLoggedIn.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using GaldaLia;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Page;
using GaldaLia.Classes.Posts;
using GaldaLia.Classes.Product;

internal static partial class ApiResponseParser
{
    public static async Task<(int respondCode, object respond)> GetPagesAsync(HttpResponseMessage response)
    {
        try
        {
            // The not-logged-in exception is thrown inside the try, so it lands in the catch below
            // and the caller receives 404 rather than an unhandled exception.
            if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                throw new Exception(InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 61028)));

            await using Stream stream = await response.Content.ReadAsStreamAsync();
            using var sr = new StreamReader(stream);
            {
                await using JsonTextReader reader = new(sr);
                {
                    // Tokens before an object start, such as an opening array bracket, are
                    // skipped. Deserialize then consumes the whole object, so for a single
                    // top-level object a non-200 status leaves the reader at its end and the loop
                    // exits. For an array of objects, each one is tried in turn until one has
                    // status 200.
                    while (await reader.ReadAsync())
                    {
                        if (reader.TokenType != JsonToken.StartObject)
                            continue;

                        ListPagesObject data = JsonSerializer.CreateDefault().Deserialize<ListPagesObject>(reader);
                        // A JSON null deserializes to null, and the null-conditional check treats
                        // it the same as a non-200 status.
                        if (data?.Status == 200)
                        {
                            ApiTraceLogger.ValidateLicense();
                            stream.Close();
                            sr.Close();
                            reader.Close();
                            return (200, data);
                        }
                    }

                    // The body is read again here as a string and parsed into ErrorObject,
                    // whatever shape the streaming pass found.
                    string result = await response.Content.ReadAsStringAsync();
                    ErrorObject errorObject = JsonConvert.DeserializeObject<ErrorObject>(result);
                    return (400, errorObject);
                }
            }
        }
        catch (Exception e)
        {
            ApiTraceLogger.LogException(e);
            // Any failure, including malformed JSON or a read error, becomes code 404 with a
            // string payload, so callers must check the code before casting respond.
            return (404, "Error " + e.Message);
        }
    }

    public static async Task<(int respondCode, object respond)> GetProductsAsync(HttpResponseMessage response)
    {
        try
        {
            // This follows the same flow as GetPagesAsync, but with no login check, so it parses
            // even when no session is active.
            await using Stream stream = await response.Content.ReadAsStreamAsync();
            using var sr = new StreamReader(stream);
            {
                await using JsonTextReader reader = new(sr);
                {
                    while (await reader.ReadAsync())
                    {
                        if (reader.TokenType != JsonToken.StartObject)
                            continue;

                        GetProductsObject data = JsonSerializer.CreateDefault().Deserialize<GetProductsObject>(reader);
                        if (data?.Status == 200)
                        {
                            ApiTraceLogger.ValidateLicense();
                            stream.Close();
                            sr.Close();
                            reader.Close();
                            return (200, data);
                        }
                    }

                    string result = await response.Content.ReadAsStringAsync();
                    ErrorObject errorObject = JsonConvert.DeserializeObject<ErrorObject>(result);
                    return (400, errorObject);
                }
            }
        }
        catch (Exception e)
        {
            ApiTraceLogger.LogException(e);
            return (404, "Error " + e.Message);
        }
    }

    public static async Task<(int respondCode, object respond)> FetchMemoriesAsync(HttpResponseMessage response)
    {
        try
        {
            await using Stream stream = await response.Content.ReadAsStreamAsync();
            using var sr = new StreamReader(stream);
            {
                await using JsonTextReader reader = new(sr);
                {
                    while (await reader.ReadAsync())
                    {
                        if (reader.TokenType != JsonToken.StartObject)
                            continue;

                        FetchMemoriesObject data = JsonSerializer.CreateDefault().Deserialize<FetchMemoriesObject>(reader);
                        // Unlike the other two methods, success here is judged by ApiStatus rather
                        // than Status.
                        if (data?.ApiStatus == 200)
                        {
                            ApiTraceLogger.ValidateLicense();
                            stream.Close();
                            sr.Close();
                            reader.Close();
                            return (200, data);
                        }
                    }

                    string result = await response.Content.ReadAsStringAsync();
                    ErrorObject errorObject = JsonConvert.DeserializeObject<ErrorObject>(result);
                    return (400, errorObject);
                }
            }
        }
        catch (Exception e)
        {
            ApiTraceLogger.LogException(e);
            return (404, "Error " + e.Message);
        }
    }
}
