/*
 * Deserialization target for recent activities: api_status and an activities list of
 * ActivityDataObject, null when that key is missing or null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GaldaLia.Classes.User
{
    public class LastActivitiesObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }

        [JsonProperty("activities", NullValueHandling = NullValueHandling.Ignore)]
        public List<ActivityDataObject> Activities { get; set; }
    }
}
