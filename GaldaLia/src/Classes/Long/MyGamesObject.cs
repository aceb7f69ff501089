/*
 * Maps the api_status of a games answer to ApiStatus; null leaves 0.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Long
{
    public class MyGamesObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int ApiStatus { get; set; }
    }
}
