/*
 * Holds the reply to creating an event, which Newtonsoft.Json fills by property name: a long
 * status, the new event's id and its event data object.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Event
{
    public class CreateEvent
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public long Status { get; set; }
        [JsonProperty("event_id", NullValueHandling = NullValueHandling.Ignore)]
        public long EventId { get; set; }
        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public EventDataObject Data { get; set; }
    }
}
