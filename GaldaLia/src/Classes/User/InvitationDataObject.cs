/*
 * Maps one invitation entry from JSON: string fields for ids, code, time, user name and URLs, plus
 * a user_data value read into UserDataUnion through a custom converter.
 */
using Newtonsoft.Json;
using GaldaLia.Classes.Pocks;

namespace GaldaLia.Classes.User
{
    public class InvitationDataObject
    {
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string Id { get; set; }

        [JsonProperty("user_id", NullValueHandling = NullValueHandling.Ignore)]
        public string UserId { get; set; }

        [JsonProperty("invited_id", NullValueHandling = NullValueHandling.Ignore)]
        public string InvitedId { get; set; }

        [JsonProperty("code", NullValueHandling = NullValueHandling.Ignore)]
        public string Code { get; set; }

        /// <summary>
        /// Kept as the raw string from the JSON; nothing here parses it into a date or number.
        /// </summary>
        [JsonProperty("time", NullValueHandling = NullValueHandling.Ignore)]
        public string Time { get; set; }

        [JsonProperty("user_name", NullValueHandling = NullValueHandling.Ignore)]
        public string UserName { get; set; }

        [JsonProperty("user_url", NullValueHandling = NullValueHandling.Ignore)]
        public string UserUrl { get; set; }

        [JsonProperty("link", NullValueHandling = NullValueHandling.Ignore)]
        public string Link { get; set; }

        /// <summary>
        /// UserDataUnionConverter decides how user_data is read into the nullable union; the
        /// property stays null when the key is missing.
        /// </summary>
        [JsonProperty("user_data", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(UserDataUnionConverter))]
        public UserDataUnion? UserData { get; set; }
    }
}
