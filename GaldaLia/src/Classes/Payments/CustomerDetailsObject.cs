/*
 * Holds a customer's id, name, email and phone as strings under snake_case JSON names; any member
 * left null is omitted when serialized, so the body carries only the fields set.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Payments
{
    public class CustomerDetailsObject
    {
        [JsonProperty("customer_id", NullValueHandling = NullValueHandling.Ignore)]
        public string CustomerId { get; set; }

        [JsonProperty("customer_name", NullValueHandling = NullValueHandling.Ignore)]
        public string CustomerName { get; set; }

        [JsonProperty("customer_email", NullValueHandling = NullValueHandling.Ignore)]
        public string CustomerEmail { get; set; }

        [JsonProperty("customer_phone", NullValueHandling = NullValueHandling.Ignore)]
        public string CustomerPhone { get; set; }
    }
}
