/*
 * Describes the reply to an address-list request: an API status code plus a list of address
 * entries, mapped from JSON by Newtonsoft property names.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GaldaLia.Classes.Address
{
    public class GetAddressListObject
    {
        /// <summary>
        ///  {
        ///  api_status: 200,
        ///  data: [
        ///  {
        ///  id: "1",
        ///  user_id: "1",
        ///  country: "EG",
        ///  city: "Mansoura",
        ///  zip: "123456",
        ///  address: "123456",
        ///  time: 1632610505
        ///  }
        ///  ]
        ///  }
        /// </summary>
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public long Status { get; set; }

        /// <summary>
        /// Stays null when the reply has no data field or sends null, so callers must check before
        /// iterating.
        /// </summary>
        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public List<AddressDataObject> Data { get; set; }
    }
}
