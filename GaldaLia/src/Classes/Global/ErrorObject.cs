/*
 * Reads a failed answer's api_status and its errors object; RequestFunction and the response
 * parsers read non-200 bodies into it.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Global
{
    public class ErrorObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }

        [JsonProperty("errors", NullValueHandling = NullValueHandling.Ignore)]
        public Errors Errors { get; set; }
    }

    /// <summary>
    /// Both fields are strings, so a numeric error_id arrives as text.
    /// </summary>
    public class Errors
    {
        [JsonProperty("error_id", NullValueHandling = NullValueHandling.Ignore)]
        public string ErrorId { get; set; }

        [JsonProperty("error_text", NullValueHandling = NullValueHandling.Ignore)]
        public string ErrorText { get; set; }
    }
}
