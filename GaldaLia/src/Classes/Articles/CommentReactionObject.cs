/*
 * Keeps just api_status as an int; any other field in the answer is dropped.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Articles
{
    public class CommentReactionObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }
    }
}
