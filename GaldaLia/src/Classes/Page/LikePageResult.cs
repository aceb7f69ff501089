/*
 * Reads the api_status of a page like into Status, 0 when null.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Page
{
    public class LikePageResult
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }
    }
}
