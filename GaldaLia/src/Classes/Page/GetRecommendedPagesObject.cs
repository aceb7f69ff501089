/*
 * Holds the api_status of recommended pages as ApiStatus; a null keeps 0.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Page
{
    public class GetRecommendedPagesObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int ApiStatus { get; set; }
    }
}
