/*
 * Reads the api_status of page messages into Status; a null leaves 0.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.PageChat
{
    public class PageMessagesObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }
    }
}
