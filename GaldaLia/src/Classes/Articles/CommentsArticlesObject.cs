/*
 * Json.NET reads one comment from a JSON object into this class, keeping ids, text, like and
 * dislike counts and the posting time as raw strings rather than numbers. Replies nest as lists of
 * the same type, so a whole comment tree is parsed in one pass. Every property skips JSON nulls:
 * the two plain bool flags fall back to false, while reference fields and the nullable owner flag
 * stay null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Posts;

namespace GaldaLia.Classes.Articles
{
    public class CommentsArticlesObject
    {
        private string IdValue;
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string Id { get => IdValue; set => IdValue = value; }

        private string BlogIdValue;
        [JsonProperty("blog_id", NullValueHandling = NullValueHandling.Ignore)]
        public string BlogId { get => BlogIdValue; set => BlogIdValue = value; }

        private string UserIdValue;
        [JsonProperty("user_id", NullValueHandling = NullValueHandling.Ignore)]
        public string UserId { get => UserIdValue; set => UserIdValue = value; }

        private string TextValue;
        [JsonProperty("text", NullValueHandling = NullValueHandling.Ignore)]
        public string Text { get => TextValue; set => TextValue = value; }

        /// <summary>
        /// Likes and Dislikes are strings, so callers must parse them before doing arithmetic; a
        /// non-numeric value is kept as sent.
        /// </summary>
        private string LikesValue;
        [JsonProperty("likes", NullValueHandling = NullValueHandling.Ignore)]
        public string Likes { get => LikesValue; set => LikesValue = value; }

        private string PostedValue;
        [JsonProperty("posted", NullValueHandling = NullValueHandling.Ignore)]
        public string Posted { get => PostedValue; set => PostedValue = value; }

        private UserDataObject UserDataValue;
        [JsonProperty("user_data", NullValueHandling = NullValueHandling.Ignore)]
        public UserDataObject UserData { get => UserDataValue; set => UserDataValue = value; }

        /// <summary>
        /// Nullable, so a comment that omits is_owner or sends null can be told apart from an
        /// explicit false.
        /// </summary>
        private bool? IsOwnerValue;
        [JsonProperty("is_owner", NullValueHandling = NullValueHandling.Ignore)]
        public bool? IsOwner { get => IsOwnerValue; set => IsOwnerValue = value; }

        private string DislikesValue;
        [JsonProperty("dislikes", NullValueHandling = NullValueHandling.Ignore)]
        public string Dislikes { get => DislikesValue; set => DislikesValue = value; }

        /// <summary>
        /// Each reply is itself a CommentsArticlesObject and may carry its own Replies; the list
        /// stays null, not empty, when the key is missing or null.
        /// </summary>
        private List<CommentsArticlesObject> RepliesValue;
        [JsonProperty("replies", NullValueHandling = NullValueHandling.Ignore)]
        public List<CommentsArticlesObject> Replies { get => RepliesValue; set => RepliesValue = value; }

        private string CommIdValue;
        [JsonProperty("comm_id", NullValueHandling = NullValueHandling.Ignore)]
        public string CommId { get => CommIdValue; set => CommIdValue = value; }

        /// <summary>
        /// Plain bool, so a missing or null key leaves false and cannot be told apart from a real
        /// false; the same holds for IsCommentLiked.
        /// </summary>
        private bool IsCommentWonderedValue;
        [JsonProperty("is_comment_wondered", NullValueHandling = NullValueHandling.Ignore)]
        public bool IsCommentWondered { get => IsCommentWonderedValue; set => IsCommentWonderedValue = value; }

        private bool IsCommentLikedValue;
        [JsonProperty("is_comment_liked", NullValueHandling = NullValueHandling.Ignore)]
        public bool IsCommentLiked { get => IsCommentLikedValue; set => IsCommentLikedValue = value; }

        private Reaction ReactionValue;
        [JsonProperty("reaction", NullValueHandling = NullValueHandling.Ignore)]
        public Reaction Reaction { get => ReactionValue; set => ReactionValue = value; }
    }
}
