/*
 * Maps a response of an api_status code and message_data, read as a plain string, not a nested
 * object.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.GroupChat
{
    public class AddOrRemoveUserToGroupObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }

        [JsonProperty("message_data", NullValueHandling = NullValueHandling.Ignore)]
        public string MessageData { get; set; }
    }
}
