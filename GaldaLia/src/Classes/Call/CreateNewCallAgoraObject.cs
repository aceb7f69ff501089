/*
 * Json.NET fills this from a reply that starts a call, holding the room name, id and token. Every
 * field is a string, including the status, so callers must compare even that as text.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Call
{
    public class CreateNewCallAgoraObject
    {
        private string ApiStatusValue;
        /// <summary>
        /// Gets or sets the api status.
        /// </summary>
        /// <value>The api status.</value>
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public string ApiStatus { get => ApiStatusValue; set => ApiStatusValue = value; }

        private string RoomNameValue;
        [JsonProperty("room_name", NullValueHandling = NullValueHandling.Ignore)]
        public string RoomName { get => RoomNameValue; set => RoomNameValue = value; }

        private string IdValue;
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string Id { get => IdValue; set => IdValue = value; }

        /// <summary>
        /// Stays null when the reply omits "token" or sends null, so check it before use.
        /// </summary>
        private string TokenValue;
        [JsonProperty("token", NullValueHandling = NullValueHandling.Ignore)]
        public string Token { get => TokenValue; set => TokenValue = value; }

    }
}
