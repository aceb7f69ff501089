/*
 * Maps one nearby-shop entry: page and product ids as strings, the page's PageDataObject, and a
 * product value read through ProductUnionConverter.
 */
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Posts;

namespace GaldaLia.Classes.User
{
    public class NearbyShopsDataObject
    {
        /// <summary>
        /// Ids arrive as strings and are not converted to numbers here.
        /// </summary>
        [JsonProperty("page_id", NullValueHandling = NullValueHandling.Ignore)]
        public string PageId { get; set; }

        [JsonProperty("product_id", NullValueHandling = NullValueHandling.Ignore)]
        public string ProductId { get; set; }

        /// <summary>
        /// Null when page_data is missing or null.
        /// </summary>
        [JsonProperty("page_data", NullValueHandling = NullValueHandling.Ignore)]
        public PageDataObject PageData { get; set; }

        /// <summary>
        /// Filled from the "product" key through ProductUnionConverter. Null when absent or null.
        /// </summary>
        [JsonProperty("product", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(ProductUnionConverter))]
        public ProductUnion? Product { get; set; }
    }
}
