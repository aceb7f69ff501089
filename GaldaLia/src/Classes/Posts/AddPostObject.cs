/*
 * Reads the api_status of a new post into ApiStatus; null keeps 0.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Posts
{
    public class AddPostObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int ApiStatus { get; set; }
    }
}
