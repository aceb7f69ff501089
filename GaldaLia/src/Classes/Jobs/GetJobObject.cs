/*
 * Parses the api_status of a job lookup into Status; null stays 0.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Jobs
{
    public class GetJobObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }
    }
}
