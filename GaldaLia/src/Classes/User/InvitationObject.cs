/*
 * Deserialization target for an invitation-links summary: counts of generated and used links, an
 * available_links value held as a string, and a list of InvitationDataObject entries.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GaldaLia.Classes.User
{
    public class InvitationObject
    {
        /// <summary>
        /// Nullable, so a missing or null api_status stays null rather than becoming 0.
        /// </summary>
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public long? Status { get; set; }

        [JsonProperty("available_links", NullValueHandling = NullValueHandling.Ignore)]
        public string AvailableLinks { get; set; }

        [JsonProperty("generated_links", NullValueHandling = NullValueHandling.Ignore)]
        public long? GeneratedLinks { get; set; }

        [JsonProperty("used_links", NullValueHandling = NullValueHandling.Ignore)]
        public long? UsedLinks { get; set; }

        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public List<InvitationDataObject> Data { get; set; }
    }
}
