/*
 * Keeps api_status as text, so checks compare strings, not numbers.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Payments
{
    public class InitializeSecurionPayObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public string ApiStatus { get; set; }
    }
}
