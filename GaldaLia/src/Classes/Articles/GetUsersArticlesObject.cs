/*
 * Json.NET fills this from an article-list reply: "api_status" becomes an int that falls back to 0
 * when absent or null, and "articles" becomes a list left null when missing.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;

namespace GaldaLia.Classes.Articles
{
    public class GetUsersArticlesObject
    {
        private int StatusValue;
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get => StatusValue; set => StatusValue = value; }

        private List<ArticleDataObject> ArticlesValue;
        [JsonProperty("articles", NullValueHandling = NullValueHandling.Ignore)]
        public List<ArticleDataObject> Articles { get => ArticlesValue; set => ArticlesValue = value; }
    }
}
