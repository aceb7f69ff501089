/*
 * Maps the api_status of making a page admin to ApiStatus, default 0.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Page
{
    public class MakePageAdminObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int ApiStatus { get; set; }
    }
}
