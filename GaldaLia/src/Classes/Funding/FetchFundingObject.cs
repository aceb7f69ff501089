/*
 * Maps a funding list reply: an integer api_status and a data array in which each element becomes
 * a FundingDataObject.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace GaldaLia.Classes.Funding
{
    public class FetchFundingObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }
        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public List<FundingDataObject> Data { get; set; }
    }
}
