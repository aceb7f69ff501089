/*
 * Holds the api_status of page creation as ApiStatus; null keeps it 0.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Page
{
    public class AddPageObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int ApiStatus { get; set; }
    }
}
