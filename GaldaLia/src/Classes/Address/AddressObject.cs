/*
 * Holds an address list answer: its api_status code and its data array; DataAddress stays null
 * when data is missing.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GaldaLia.Classes.Address
{
    public class AddressObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public long Status { get; set; }

        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public List<AddressDataObject> DataAddress { get; set; }
    }
}
