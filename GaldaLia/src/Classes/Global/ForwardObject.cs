/*
 * Only the integer api_status is read from the answer.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Global
{
    public class ForwardObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }
    }
}
