/*
 * Json.NET fills this from an account-creation reply: an int "api_status" that stays 0 when
 * absent, plus the access token and user id as strings, each left null when missing.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Auth
{
    public class CreatAccountObject
    {
        private int StatusValue;
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get => StatusValue; set => StatusValue = value; }

        private string AccessTokenValue;
        [JsonProperty("access_token", NullValueHandling = NullValueHandling.Ignore)]
        public string AccessToken { get => AccessTokenValue; set => AccessTokenValue = value; }

        private string UserIdValue;
        [JsonProperty("user_id", NullValueHandling = NullValueHandling.Ignore)]
        public string UserId { get => UserIdValue; set => UserIdValue = value; }
    }
}
