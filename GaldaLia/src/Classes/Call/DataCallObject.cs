/*
 * Json.NET reads one call record into this class, covering both participants, the room, timing,
 * the other party's display details and two parallel sets of tokens and call ids. Every property
 * is a string, so flags such as active, called and declined, and the time, reach callers as text
 * and must be parsed before use. Each property skips JSON nulls and stays null when its key is
 * absent.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Call
{
    public class DataCallObject
    {
        private string IdValue;
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string Id { get => IdValue; set => IdValue = value; }

        private string AccessTokenValue;
        [JsonProperty("access_token", NullValueHandling = NullValueHandling.Ignore)]
        public string AccessToken { get => AccessTokenValue; set => AccessTokenValue = value; }

        /// <summary>
        /// Holds a second token under "access_token_2" beside AccessToken; the two are bound
        /// independently, so either may be null while the other is set.
        /// </summary>
        private string AccessToken2Value;
        [JsonProperty("access_token_2", NullValueHandling = NullValueHandling.Ignore)]
        public string AccessToken2 { get => AccessToken2Value; set => AccessToken2Value = value; }

        private string FromIdValue;
        [JsonProperty("from_id", NullValueHandling = NullValueHandling.Ignore)]
        public string FromId { get => FromIdValue; set => FromIdValue = value; }

        private string ToIdValue;
        [JsonProperty("to_id", NullValueHandling = NullValueHandling.Ignore)]
        public string ToId { get => ToIdValue; set => ToIdValue = value; }

        private string RoomNameValue;
        [JsonProperty("room_name", NullValueHandling = NullValueHandling.Ignore)]
        public string RoomName { get => RoomNameValue; set => RoomNameValue = value; }

        /// <summary>
        /// Active, Called and Declined are strings, so a numeric flag arrives in text form, for
        /// example 1 becomes "1"; compare it as text or parse it first.
        /// </summary>
        private string ActiveValue;
        [JsonProperty("active", NullValueHandling = NullValueHandling.Ignore)]
        public string Active { get => ActiveValue; set => ActiveValue = value; }

        private string CalledValue;
        [JsonProperty("called", NullValueHandling = NullValueHandling.Ignore)]
        public string Called { get => CalledValue; set => CalledValue = value; }


        private string TimeValue;
        [JsonProperty("time", NullValueHandling = NullValueHandling.Ignore)]
        public string Time { get => TimeValue; set => TimeValue = value; }

        private string DeclinedValue;
        [JsonProperty("declined", NullValueHandling = NullValueHandling.Ignore)]
        public string Declined { get => DeclinedValue; set => DeclinedValue = value; }

        private string UsernameValue;
        [JsonProperty("username", NullValueHandling = NullValueHandling.Ignore)]
        public string Username { get => UsernameValue; set => UsernameValue = value; }

        private string FullnameValue;
        [JsonProperty("fullname", NullValueHandling = NullValueHandling.Ignore)]
        public string Fullname { get => FullnameValue; set => FullnameValue = value; }

        /// <summary>
        /// The JSON key is spelled "avater", and Json.NET binds by the name in this attribute, not
        /// by the property name, so the key must stay spelled this way to match the payload.
        /// </summary>
        private string AvaterValue;
        [JsonProperty("avater", NullValueHandling = NullValueHandling.Ignore)]
        public string Avater { get => AvaterValue; set => AvaterValue = value; }

        private string CallIdValue;
        [JsonProperty("call_id", NullValueHandling = NullValueHandling.Ignore)]
        public string CallId { get => CallIdValue; set => CallIdValue = value; }

        /// <summary>
        /// Holds a second call id under "call_id_2" beside CallId, bound independently the same way
        /// as the second access token.
        /// </summary>
        private string CallId2Value;
        [JsonProperty("call_id_2", NullValueHandling = NullValueHandling.Ignore)]
        public string CallId2 { get => CallId2Value; set => CallId2Value = value; }

        private string UrlValue;
        [JsonProperty("url", NullValueHandling = NullValueHandling.Ignore)]
        public string Url { get => UrlValue; set => UrlValue = value; }

        private string TypeValue;
        [JsonProperty("type", NullValueHandling = NullValueHandling.Ignore)]
        public string Type { get => TypeValue; set => TypeValue = value; }

        /// <summary>
        /// Binds the record's own "status" key, not "api_status", and keeps it as a string.
        /// </summary>
        private string StatusValue;
        [JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
        public string Status { get => StatusValue; set => StatusValue = value; }
    }
}
