/*
 * Describes one product image with string fields: its id, the owning product id, and two image
 * references.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Product
{
    public class Images
    {
        private string id;
        private string image;
        private string productId;
        private string imageOrg;
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string Id { get => id; set => id = value; }

        [JsonProperty("image", NullValueHandling = NullValueHandling.Ignore)]
        public string Image { get => image; set => image = value; }

        [JsonProperty("product_id", NullValueHandling = NullValueHandling.Ignore)]
        public string ProductId { get => productId; set => productId = value; }

        /// <summary>
        /// Only this key starts with a capital letter. Newtonsoft tries an exact name match first
        /// and then a case-insensitive one, so either spelling binds here.
        /// </summary>
        [JsonProperty("Image_org", NullValueHandling = NullValueHandling.Ignore)]
        public string ImageOrg { get => imageOrg; set => imageOrg = value; }
    }
}
