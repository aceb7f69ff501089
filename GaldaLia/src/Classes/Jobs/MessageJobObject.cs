/*
 * Maps a job message response: an integer api_status and a message_data string; null values are
 * skipped.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Jobs
{
    public class MessageJobObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }

        [JsonProperty("message_data", NullValueHandling = NullValueHandling.Ignore)]
        public string MessageData { get; set; }
    }
}
