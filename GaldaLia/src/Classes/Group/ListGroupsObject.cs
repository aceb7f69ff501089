/*
 * Reads only api_status; LoadGroupsAsync accepts an object whose Status is 200.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Group
{
    public class ListGroupsObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }
    }
}
