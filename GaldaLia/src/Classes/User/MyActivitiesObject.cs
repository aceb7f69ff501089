/*
 * Maps an activities list stored under the data key, unlike LastActivitiesObject's activities key;
 * Status stays 0 if api_status is missing.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GaldaLia.Classes.User
{
    public class MyActivitiesObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }

        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public List<ActivityDataObject> Activities { get; set; }
    }
}
