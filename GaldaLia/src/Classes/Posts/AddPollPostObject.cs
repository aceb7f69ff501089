/*
 * Maps the api_status of adding a poll to Status, default 0.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Posts
{
    public class AddPollPostObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }
    }
}
