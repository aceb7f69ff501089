/*
 * Keeps api_status as an int; the rest of the answer is not kept.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Comments
{
    public class CreateComments
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }
    }
}
