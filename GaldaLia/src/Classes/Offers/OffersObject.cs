/*
 * Reads the JSON data array into Offers as OfferObject items; a null or absent data field leaves
 * Offers null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using GaldaLia.Classes.Posts;

namespace GaldaLia.Classes.Offers
{
    public class OffersObject
    {
        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public List<OfferObject> Offers { get; set; }
    }
}
