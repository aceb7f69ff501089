/*
 * Reads the api_status of a payment setup into Status; null leaves 0.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Payments
{
    public class InitializePaymentObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }
    }
}
