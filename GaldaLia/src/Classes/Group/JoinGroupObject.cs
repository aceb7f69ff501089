/*
 * Maps a join response: an api_status code plus the join_status text, kept as a string.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Group
{
    public class JoinGroupObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }

        [JsonProperty("join_status", NullValueHandling = NullValueHandling.Ignore)]
        public string JoinStatus { get; set; }
    }
}
