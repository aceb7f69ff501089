/*
 * Reads the api_status of adding to the cart into Status; null leaves 0.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Product
{
    public class AddToCartObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }
    }
}
