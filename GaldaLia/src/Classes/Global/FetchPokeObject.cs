/*
 * Holds api_status as an int and nothing more.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Global
{
    public class FetchPokeObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }
    }
}
