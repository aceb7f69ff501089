/*
 * Maps a job search response: api_status and a data list of JobInfoObject entries.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GaldaLia.Classes.Jobs
{
    public class SearchJobObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }

        /// <summary>
        /// Stays null if data is null or missing.
        /// </summary>
        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public List<JobInfoObject> Data { get; set; }
    }
}
