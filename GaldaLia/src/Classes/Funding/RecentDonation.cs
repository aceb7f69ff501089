/*
 * Maps one donation listed inside a funding entry, linking the donation, funding and donor ids
 * with the amount, time and donor's user data.
 */
using Newtonsoft.Json;
using GaldaLia.Classes.Global;

namespace GaldaLia.Classes.Funding
{
    public class RecentDonation
    {
        /// <summary>
        /// The ids and Time are non-nullable longs, so a JSON null is skipped and leaves them at 0,
        /// while Amount stays a string.
        /// </summary>
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public long Id { get; set; }
        [JsonProperty("funding_id", NullValueHandling = NullValueHandling.Ignore)]
        public long FundingId { get; set; }
        [JsonProperty("user_id", NullValueHandling = NullValueHandling.Ignore)]
        public long UserId { get; set; }
        [JsonProperty("amount", NullValueHandling = NullValueHandling.Ignore)]
        public string Amount { get; set; }
        [JsonProperty("time", NullValueHandling = NullValueHandling.Ignore)]
        public long Time { get; set; }
        [JsonProperty("user_data", NullValueHandling = NullValueHandling.Ignore)]
        public UserDataObject UserData { get; set; }
    }
}
