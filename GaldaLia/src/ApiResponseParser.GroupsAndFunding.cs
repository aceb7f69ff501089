internal static partial class ApiResponseParser {
    /// <summary>
    /// Returns (200, the first top-level JSON object that reads as a ListGroupsObject with status
    /// 200); otherwise (400, the body read as ErrorObject); on any exception, (404, a message
    /// string).
    /// </summary>
    public static async System.Threading.Tasks.Task<System.ValueTuple<int, object>> LoadGroupsAsync(
        System.Net.Http.HttpResponseMessage response) {
        try {
            // When the shared license flag is off this jumps straight to the catch, so the answer
            // is never read.
            if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                throw new System.Exception(GaldaLia.InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 57476)));

            await using System.IO.Stream stream = await response.Content.ReadAsStreamAsync();
            using System.IO.StreamReader reader = new System.IO.StreamReader(stream);
            await using Newtonsoft.Json.JsonTextReader jsonTextReader = new Newtonsoft.Json.JsonTextReader(reader);

            // Deserialize consumes the whole object it starts on, so the loop only tries objects
            // at the top level; in a bare array of objects, each element is tried in turn.
            while (await jsonTextReader.ReadAsync()) {
                if (jsonTextReader.TokenType != Newtonsoft.Json.JsonToken.StartObject)
                    continue;
                Newtonsoft.Json.JsonSerializer serializer = Newtonsoft.Json.JsonSerializer.CreateDefault();
                var obj = serializer.Deserialize<GaldaLia.Classes.Group.ListGroupsObject>(jsonTextReader);
                // Status is an int, widened to long for this test; a null result from a JSON null
                // just moves the loop on.
                if (obj?.Status == 200L) {
                    // ValidateLicense throws when its stored check fails, which turns this success
                    // into the 404 result.
                    ApiTraceLogger.ValidateLicense();

                    stream.Close();
                    reader.Close();
                    jsonTextReader.Close();

                    return (200, obj);
                }
            }

            // Reached when no object had status 200, or when the body held no object at all.
            string responseString = await response.Content.ReadAsStringAsync();
            var obj1 = Newtonsoft.Json.JsonConvert.DeserializeObject<GaldaLia.Classes.Global.ErrorObject>(responseString);
            return (400, obj1);
        } catch (System.Exception exception) {
            // LogException calls ValidateLicense again and catches its own errors, so logging
            // cannot throw out of here.
            ApiTraceLogger.LogException(exception, ResourceStringDecoder.DecodeString("", 58602), ResourceStringDecoder.DecodeString("", 60199), 723);
            // This result carries a plain string rather than an ErrorObject, so callers must check
            // the code before casting.
            return (404, ResourceStringDecoder.DecodeString("", 60126) + exception.Message);
        }
    }

    /// <summary>
    /// Follows the same flow as LoadGroupsAsync, but reads FetchFundingObject and compares its
    /// Status with 200.
    /// </summary>
    public static async System.Threading.Tasks.Task<System.ValueTuple<int, object>> LoadFundingAsync(
        System.Net.Http.HttpResponseMessage response) {
        try {
            if (!ApiTraceLogger.LicenseState.IsLoggedIn)
                throw new System.Exception(GaldaLia.InitializeWoWonder.ApiUtilities.BinaryD(ResourceStringDecoder.DecodeString("", 61910)));

            await using System.IO.Stream stream = await response.Content.ReadAsStreamAsync();
            using System.IO.StreamReader reader = new System.IO.StreamReader(stream);
            await using Newtonsoft.Json.JsonTextReader jsonTextReader = new Newtonsoft.Json.JsonTextReader(reader);

            while (await jsonTextReader.ReadAsync()) {
                if (jsonTextReader.TokenType != Newtonsoft.Json.JsonToken.StartObject)
                    continue;
                Newtonsoft.Json.JsonSerializer serializer = Newtonsoft.Json.JsonSerializer.CreateDefault();
                var obj = serializer.Deserialize<GaldaLia.Classes.Funding.FetchFundingObject>(jsonTextReader);
                if (obj?.Status == 200) {
                    ApiTraceLogger.ValidateLicense();

                    stream.Close();
                    reader.Close();
                    jsonTextReader.Close();

                    return (200, obj);
                }
            }

            string responseString = await response.Content.ReadAsStringAsync();
            var obj1 = Newtonsoft.Json.JsonConvert.DeserializeObject<GaldaLia.Classes.Global.ErrorObject>(responseString);
            return (400, obj1);
        } catch (System.Exception exception) {
            ApiTraceLogger.LogException(exception, ResourceStringDecoder.DecodeString("", 58765), ResourceStringDecoder.DecodeString("", 61597), 805);
            return (404, ResourceStringDecoder.DecodeString("", 61002) + exception.Message);
        }
    }

    /// <summary>
    /// A story answer is parsed exactly as a funding answer.
    /// </summary>
    public static System.Threading.Tasks.Task<System.ValueTuple<int, object>> ParseStoryResponse(System.Net.Http.HttpResponseMessage response) => LoadFundingAsync(response);
}
