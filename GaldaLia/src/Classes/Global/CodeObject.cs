/*
 * Reads just api_status, as an int, from an answer.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Global
{
    public class CodeObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }
    }
}
