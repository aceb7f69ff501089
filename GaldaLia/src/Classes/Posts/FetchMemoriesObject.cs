/*
 * Reads the api_status of memories as a long; null keeps ApiStatus 0.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Posts
{
    public class FetchMemoriesObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public long ApiStatus { get; set; }
    }
}
