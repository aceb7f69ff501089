/*
 * Json.NET fills this from a login reply: an int status, the access token and user id as strings,
 * the timezone, and two nullable flags. Reference and nullable fields stay null when the JSON
 * omits them or sends null, and the status stays 0.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Auth
{
    public class AuthObject
    {
        private int StatusValue;
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get => StatusValue; set => StatusValue = value; }

        private string TimezoneValue;
        [JsonProperty("timezone", NullValueHandling = NullValueHandling.Ignore)]
        public string Timezone { get => TimezoneValue; set => TimezoneValue = value; }

        private string AccessTokenValue;
        [JsonProperty("access_token", NullValueHandling = NullValueHandling.Ignore)]
        public string AccessToken { get => AccessTokenValue; set => AccessTokenValue = value; }

        private string UserIdValue;
        [JsonProperty("user_id", NullValueHandling = NullValueHandling.Ignore)]
        public string UserId { get => UserIdValue; set => UserIdValue = value; }

        /// <summary>
        /// Nullable, so a reply without "membership" or "is_new" leaves null rather than false;
        /// callers should check HasValue before reading either flag.
        /// </summary>
        private bool? MembershipValue;
        [JsonProperty("membership", NullValueHandling = NullValueHandling.Ignore)]
        public bool? Membership { get => MembershipValue; set => MembershipValue = value; }

        private bool? IsNewValue;
        [JsonProperty("is_new", NullValueHandling = NullValueHandling.Ignore)]
        public bool? IsNew { get => IsNewValue; set => IsNewValue = value; }
    }
}
