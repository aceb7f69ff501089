/*
 * Maps just api_status as an int; any other key is skipped.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.GroupChat
{
    public class CreateGroupChatObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }
    }
}
