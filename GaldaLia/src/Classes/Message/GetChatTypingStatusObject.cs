/*
 * Holds the api_status of a typing status check; null or absence leaves 0.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Message
{
    public class GetChatTypingStatusObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }
    }
}
