/*
 * Deserialization target for nearby shops: a long api_status that is 0 when missing or null, and
 * NearbyShopsDataObject entries under the data key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GaldaLia.Classes.User
{
    public class NearbyShopsObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public long ApiStatus { get; set; }

        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public List<NearbyShopsDataObject> Data { get; set; }
    }
}
