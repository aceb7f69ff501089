/*
 * Holds one funding entry attached to a post: its identifiers, amount and time kept as strings,
 * plus the related funding record nested as a FundingDataObject.
 */
using GaldaLia.Classes.Funding;
using Newtonsoft.Json;
// ReSharper disable All

namespace GaldaLia.Classes.Posts
{
    public class PurpleFund
    {
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string Id { get; set; }

        [JsonProperty("funding_id", NullValueHandling = NullValueHandling.Ignore)]
        public string FundingId { get; set; }

        [JsonProperty("user_id", NullValueHandling = NullValueHandling.Ignore)]
        public string UserId { get; set; }

        /// <summary>
        /// Amount and Time stay strings as received, so arithmetic or date handling must parse them
        /// first.
        /// </summary>
        [JsonProperty("amount", NullValueHandling = NullValueHandling.Ignore)]
        public string Amount { get; set; }

        [JsonProperty("time", NullValueHandling = NullValueHandling.Ignore)]
        public string Time { get; set; }

        [JsonProperty("fund", NullValueHandling = NullValueHandling.Ignore)]
        public FundingDataObject Fund { get; set; }
    }
}
