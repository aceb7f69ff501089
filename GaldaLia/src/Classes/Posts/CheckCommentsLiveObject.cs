/*
 * Holds the live comments api_status as a long; null leaves Status 0.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Posts
{
    public class CheckCommentsLiveObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public long Status { get; set; }
    }
}
