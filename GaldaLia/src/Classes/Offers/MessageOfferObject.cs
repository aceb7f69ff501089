/*
 * Reads the api_status of an offer message into Status; null leaves 0.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Offers
{
    public class MessageOfferObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }
    }
}
