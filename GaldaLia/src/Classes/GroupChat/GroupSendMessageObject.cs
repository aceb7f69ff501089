/*
 * Reads api_status into Status; a null or missing status leaves Status at 0.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.GroupChat
{
    public class GroupSendMessageObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }
    }
}
