/*
 * Holds the api_status of an answer as an int, and nothing else.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Articles
{
    public class CreateCommentsObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }
    }
}
