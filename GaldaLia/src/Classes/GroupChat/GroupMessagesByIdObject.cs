/*
 * Maps api_status to a property named ApiStatus here, not Status.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.GroupChat
{
    public class GroupMessagesByIdObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int ApiStatus { get; set; }
    }
}
