/*
 * Reads only user_id, kept as a string even when it is numeric.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Global
{
    public class UserDataObject
    {
        [JsonProperty("user_id", NullValueHandling = NullValueHandling.Ignore)]
        public string UserId { get; set; }
    }
}
