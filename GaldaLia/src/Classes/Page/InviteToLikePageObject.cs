/*
 * Maps the api_status of a page like invitation to Status; null leaves 0.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Page
{
    public class InviteToLikePageObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }
    }
}
