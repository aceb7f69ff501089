/*
 * Maps the api_status of a gallery post update to ApiStatus, default 0.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Offers
{
    public class GalleryPostObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int ApiStatus { get; set; }
    }
}
