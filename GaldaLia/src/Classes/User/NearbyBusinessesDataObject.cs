/*
 * Maps one nearby-business entry: page and job ids as strings, the page's PageDataObject, and a
 * job value read through a custom converter.
 */
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Posts;

namespace GaldaLia.Classes.User
{
    public class NearbyBusinessesDataObject
    {
        [JsonProperty("page_id", NullValueHandling = NullValueHandling.Ignore)]
        public string PageId { get; set; }

        [JsonProperty("job_id", NullValueHandling = NullValueHandling.Ignore)]
        public string JobId { get; set; }

        [JsonProperty("page_data", NullValueHandling = NullValueHandling.Ignore)]
        public PageDataObject PageData { get; set; }

        /// <summary>
        /// JobInfoUnionJsonConverter reads job into the nullable union, which stays null when the
        /// key is missing.
        /// </summary>
        [JsonProperty("job", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(JobInfoUnionJsonConverter))]
        public JobInfoUnion? Job { get; set; }
    }
}
