/*
 * Describes one funding entry as the JSON reply sends it, with its owner as a nested
 * UserDataObject and its latest donations as a list of RecentDonation records. Fields such as id,
 * amount, raised and time are kept as strings, so callers must parse them before doing arithmetic
 * or numeric comparison.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using GaldaLia.Classes.Global;

namespace GaldaLia.Classes.Funding
{
    public class FundingDataObject
    {
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string Id { get; set; }
        [JsonProperty("hashed_id", NullValueHandling = NullValueHandling.Ignore)]
        public string HashedId { get; set; }
        [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }
        [JsonProperty("description", NullValueHandling = NullValueHandling.Ignore)]
        public string Description { get; set; }
        [JsonProperty("amount", NullValueHandling = NullValueHandling.Ignore)]
        public string Amount { get; set; }
        [JsonProperty("user_id", NullValueHandling = NullValueHandling.Ignore)]
        public string UserId { get; set; }
        [JsonProperty("image", NullValueHandling = NullValueHandling.Ignore)]
        public string Image { get; set; }
        [JsonProperty("time", NullValueHandling = NullValueHandling.Ignore)]
        public string Time { get; set; }
        [JsonProperty("raised", NullValueHandling = NullValueHandling.Ignore)]
        public string Raised { get; set; }
        /// <summary>
        /// Nullable, so a bar value that is missing stays null rather than becoming zero, and with
        /// NullValueHandling.Ignore a JSON null is skipped and also leaves it null.
        /// </summary>
        [JsonProperty("bar", NullValueHandling = NullValueHandling.Ignore)]
        public long? Bar { get; set; }
        [JsonProperty("user_data", NullValueHandling = NullValueHandling.Ignore)]
        public UserDataObject UserData { get; set; }
        /// <summary>
        /// Nullable for the same reason as Bar: a reply without is_donate gives null, which callers
        /// must tell apart from 0.
        /// </summary>
        [JsonProperty("is_donate", NullValueHandling = NullValueHandling.Ignore)]
        public long? IsDonate { get; set; }
        [JsonProperty("recent_donations", NullValueHandling = NullValueHandling.Ignore)]
        public List<RecentDonation> RecentDonations { get; set; }
    }
}
