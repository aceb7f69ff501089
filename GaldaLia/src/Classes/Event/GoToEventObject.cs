/*
 * Keeps api_status as text, so a numeric 200 arrives as "200".
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Event
{
    public class GoToEventObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public string Status { get; set; }
    }
}
