/*
 * Deserialization target for a many-users response; its status key is "status", not "api_status",
 * and a missing or null value leaves Status at 0.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;

namespace GaldaLia.Classes.User
{
    public class GetManyUsersDataObject
    {
        [JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }

        [JsonProperty("users", NullValueHandling = NullValueHandling.Ignore)]
        public List<UserDataObject> Users { get; set; }

    }
}
