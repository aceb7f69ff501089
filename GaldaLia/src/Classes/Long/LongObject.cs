/*
 * Reads api_status into ApiStatus; a null or missing field leaves it 0.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Long
{
    public class LongObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int ApiStatus { get; set; }
    }
}
