/*
 * Maps just the integer api_status; all other answer fields are dropped.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Event
{
    public class InterestEventObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }
    }
}
