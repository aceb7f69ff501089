/*
 * Json.NET fills this from a single-article reply: "api_status" becomes a nullable long that stays
 * null when absent, and "data" becomes one ArticleDataObject.
 */
using Newtonsoft.Json;
using GaldaLia.Classes.Global;

namespace GaldaLia.Classes.Articles
{
    public class GetArticlesObject
    {
        private long? StatusValue;
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public long? Status { get => StatusValue; set => StatusValue = value; }

        private ArticleDataObject DataValue;
        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public ArticleDataObject Data { get => DataValue; set => DataValue = value; }
    }
}
