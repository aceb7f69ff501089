/*
 * Maps the api_status of a nearby answer to Status; null leaves 0.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Nearby
{
    public class JsonObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }
    }
}
