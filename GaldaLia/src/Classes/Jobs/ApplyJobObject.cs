/*
 * Holds the api_status of a job application reply; null or absent means 0.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Jobs
{
    public class ApplyJobObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }
    }
}
