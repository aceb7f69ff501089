/*
 * Maps the reply for a single funding entry: a long api_status and one FundingDataObject under
 * data.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Funding
{
    public class GetFundingByIdObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public long Status { get; set; }
        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public FundingDataObject Data { get; set; }
    }
}
