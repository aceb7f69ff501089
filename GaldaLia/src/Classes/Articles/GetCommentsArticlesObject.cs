/*
 * Json.NET fills this from a comment-list reply: a nullable status, plus "data" as a flat list of
 * CommentsArticlesObject, each of which may hold nested replies.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GaldaLia.Classes.Articles
{
    public class GetCommentsArticlesObject
    {
        private long? StatusValue;
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public long? Status { get => StatusValue; set => StatusValue = value; }

        private List<CommentsArticlesObject> DataValue;
        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public List<CommentsArticlesObject> Data { get => DataValue; set => DataValue = value; }
    }
}
