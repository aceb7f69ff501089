/*
 * Maps the reply to creating a funding entry, whose data field is read as a PostDataObject rather
 * than a FundingDataObject.
 */
using Newtonsoft.Json;
using GaldaLia.Classes.Posts;

namespace GaldaLia.Classes.Funding
{
    public class CreateFundingObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }
        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public PostDataObject Data { get; set; }
    }
}
