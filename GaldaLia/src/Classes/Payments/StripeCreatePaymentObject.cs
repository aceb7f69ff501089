/*
 * Reads client_secret and error from a payment intent reply; error stays an untyped object, null
 * when absent.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Payments
{
    public class StripeCreatePaymentObject
    {
        [JsonProperty("client_secret", NullValueHandling = NullValueHandling.Ignore)]
        public string ClientSecret { get; set; }

        [JsonProperty("error", NullValueHandling = NullValueHandling.Ignore)]
        public object Error { get; set; }
    }
}
