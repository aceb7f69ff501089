/*
 * Deserialization target for a search response that carries api_status and three separate result
 * lists (users, pages and groups), each typed by its own data class.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;

namespace GaldaLia.Classes.User
{
    public class GetSearchObject
    {
        /// <summary>
        /// Stays 0 when api_status is missing or null.
        /// </summary>
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }

        [JsonProperty("users", NullValueHandling = NullValueHandling.Ignore)]
        public List<UserDataObject> Users { get; set; }

        [JsonProperty("pages", NullValueHandling = NullValueHandling.Ignore)]
        public List<PageDataObject> Pages { get; set; }

        [JsonProperty("groups", NullValueHandling = NullValueHandling.Ignore)]
        public List<GroupDataObject> Groups { get; set; }
    }
}
