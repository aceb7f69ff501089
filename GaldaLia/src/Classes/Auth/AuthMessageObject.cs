/*
 * Json.NET fills this from an authentication reply that carries a message. Status, message and
 * user id are all strings, so a numeric "api_status" arrives in its text form and callers must
 * compare it as text.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Auth
{
    public class AuthMessageObject
    {
        private string StatusValue;
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public string Status { get => StatusValue; set => StatusValue = value; }

        private string MessageValue;
        [JsonProperty("message", NullValueHandling = NullValueHandling.Ignore)]
        public string Message { get => MessageValue; set => MessageValue = value; }

        private string UserIdValue;
        [JsonProperty("user_id", NullValueHandling = NullValueHandling.Ignore)]
        public string UserId { get => UserIdValue; set => UserIdValue = value; }
    }
}
