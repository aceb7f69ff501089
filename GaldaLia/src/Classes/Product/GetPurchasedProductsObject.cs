/*
 * Maps a purchase history response whose data array holds PurchasedProductDataObject rows, each
 * wrapping a product.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GaldaLia.Classes.Product
{
    public class GetPurchasedProductsObject
    {
        private long? apiStatus;
        private List<PurchasedProductDataObject> data;

        /// <summary>
        /// Nullable, so an absent api_status reads as null instead of 0.
        /// </summary>
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public long? ApiStatus { get => apiStatus; set => apiStatus = value; }

        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public List<PurchasedProductDataObject> Data { get => data; set => data = value; }
    }
}
