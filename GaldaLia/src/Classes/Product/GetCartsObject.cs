/*
 * Maps a cart listing response: a status code, the cart items as ProductDataObject entries, and a
 * total, each bound by its JSON key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GaldaLia.Classes.Product
{
    public class GetCartsObject
    {
        private long status;
        private List<ProductDataObject> data;
        private long total;

        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public long Status { get => status; set => status = value; }

        /// <summary>
        /// Stays null when the response has no data key, so check for null before iterating.
        /// </summary>
        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public List<ProductDataObject> Data { get => data; set => data = value; }

        [JsonProperty("total", NullValueHandling = NullValueHandling.Ignore)]
        public long Total { get => total; set => total = value; }
    }
}
