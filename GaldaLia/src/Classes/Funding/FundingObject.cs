/*
 * Holds only the integer api_status of an answer.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Funding
{
    public class FundingObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }
    }
}
