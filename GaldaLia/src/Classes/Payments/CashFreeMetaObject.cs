/*
 * Carries return_url and notify_url for an order; an address left null is omitted from the
 * serialized JSON.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Payments
{
    public class CashFreeMetaObject
    {
        [JsonProperty("return_url", NullValueHandling = NullValueHandling.Ignore)]
        public string ReturnUrl { get; set; }

        [JsonProperty("notify_url", NullValueHandling = NullValueHandling.Ignore)]
        public string NotifyUrl { get; set; }
    }
}
