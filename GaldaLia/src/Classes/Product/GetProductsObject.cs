/*
 * Wraps a product list response: an int api_status and a products array built from
 * ProductDataObject, the same item type the cart response uses.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GaldaLia.Classes.Product
{
    public class GetProductsObject
    {
        private int status;
        private List<ProductDataObject> products;

        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get => status; set => status = value; }

        [JsonProperty("products", NullValueHandling = NullValueHandling.Ignore)]
        public List<ProductDataObject> Products { get => products; set => products = value; }
    }
}
