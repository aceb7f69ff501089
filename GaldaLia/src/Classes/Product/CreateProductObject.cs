/*
 * Holds the result of a product-creation call read through Newtonsoft.Json: an api_status code
 * plus the two numeric ids that the response returns.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Product
{
    public class CreateProductObject
    {
        private int status;
        private int productId;
        private int productPostId;

        /// <summary>
        /// This is a non-nullable int, so a missing api_status key leaves it at 0. A JSON null is
        /// skipped under Ignore and also leaves it at 0.
        /// </summary>
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get => status; set => status = value; }

        [JsonProperty("product_id", NullValueHandling = NullValueHandling.Ignore)]
        public int ProductId { get => productId; set => productId = value; }

        [JsonProperty("product_post_id", NullValueHandling = NullValueHandling.Ignore)]
        public int ProductPostId { get => productPostId; set => productPostId = value; }
    }
}
