/*
 * Maps the reply to editing an event: an integer api_status and a message_data string, each bound
 * by its JSON name.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Event
{
    public class EditEventObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }
        [JsonProperty("message_data", NullValueHandling = NullValueHandling.Ignore)]
        public string MessageData { get; set; }
    }
}
