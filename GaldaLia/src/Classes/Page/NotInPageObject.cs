/*
 * Holds the api_status of a not-in-page list; null keeps ApiStatus 0.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Page
{
    public class NotInPageObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int ApiStatus { get; set; }
    }
}
