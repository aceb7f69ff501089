/*
 * Describes one join request entry: its id string and the requester's user_data, deserialized into
 * a UserDataObject.
 */
using Newtonsoft.Json;
using GaldaLia.Classes.Global;

namespace GaldaLia.Classes.Group
{
    public class JoinRequestsObject
    {
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string Id { get; set; }

        [JsonProperty("user_data", NullValueHandling = NullValueHandling.Ignore)]
        public UserDataObject UserData { get; set; }
    }
}
