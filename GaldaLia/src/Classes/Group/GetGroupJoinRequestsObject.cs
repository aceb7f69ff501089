/*
 * Maps a response with an api_status code and a data list of join requests.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GaldaLia.Classes.Group
{
    public class GetGroupJoinRequestsObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }

        /// <summary>
        /// A null data value leaves this list null.
        /// </summary>
        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public List<JoinRequestsObject> Data { get; set; }
    }
}
