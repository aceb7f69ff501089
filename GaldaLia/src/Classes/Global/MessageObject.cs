using Newtonsoft.Json;

namespace GaldaLia.Classes.Global
{
    /// <summary>
    /// A message answer of the API: its status and errors, as in an error answer, and its message.
    /// </summary>
    public class MessageObject : ErrorObject
    {
        [JsonProperty("message", NullValueHandling = NullValueHandling.Ignore)]
        public string Message { get; set; }
    }
}
