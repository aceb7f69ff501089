/*
 * Maps the api_status of a post action to Status, declared in Classes.Global.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Global
{
    public class PostActionsObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }
    }
}
