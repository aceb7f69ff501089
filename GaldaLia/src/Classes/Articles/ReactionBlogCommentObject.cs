/*
 * Json.NET fills this from a reply to a comment reaction: a non-nullable long status, the
 * reactions value and a label as strings, and a nullable user id.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Articles
{
    public class ReactionBlogCommentObject
    {
        private long ApiStatusValue;
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public long ApiStatus { get => ApiStatusValue; set => ApiStatusValue = value; }

        /// <summary>
        /// Typed as string, so the reactions value reaches callers unparsed, and they must read any
        /// structure inside it themselves.
        /// </summary>
        private string ReactionsValue;
        [JsonProperty("reactions", NullValueHandling = NullValueHandling.Ignore)]
        public string Reactions { get => ReactionsValue; set => ReactionsValue = value; }

        private string LikeLangValue;
        [JsonProperty("like_lang", NullValueHandling = NullValueHandling.Ignore)]
        public string LikeLang { get => LikeLangValue; set => LikeLangValue = value; }

        private long? UserIdValue;
        [JsonProperty("user_id", NullValueHandling = NullValueHandling.Ignore)]
        public long? UserId { get => UserIdValue; set => UserIdValue = value; }
    }
}
