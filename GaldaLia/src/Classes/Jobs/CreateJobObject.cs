/*
 * Deserializes api_status for job creation; a null value keeps Status at 0.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Jobs
{
    public class CreateJobObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }
    }
}
