/*
 * Reads the api_status of offer creation into ApiStatus; null keeps it 0.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Offers
{
    public class CreateOfferObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int ApiStatus { get; set; }
    }
}
