/*
 * Carries only api_status; a non-numeric status makes deserialization throw.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Articles
{
    public class LikeDislikeCommentObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }
    }
}
