/*
 * Maps a response carrying an api_status code and the users array as UserDataObject entries.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;

namespace GaldaLia.Classes.Group
{
    public class GetGroupMembersObject
    {
        /// <summary>
        /// A null api_status leaves this at 0.
        /// </summary>
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }

        [JsonProperty("users", NullValueHandling = NullValueHandling.Ignore)]
        public List<UserDataObject> Users { get; set; }
    }
}
