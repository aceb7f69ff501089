/*
 * Deserialization target for nearby users: an api_status code and the nearby_users list, which
 * stays null when that key is missing or null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;

namespace GaldaLia.Classes.User
{
    public class GetNearbyUsersObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }

        [JsonProperty("nearby_users", NullValueHandling = NullValueHandling.Ignore)]
        public List<UserDataObject> NearbyUsers { get; set; }
    }
}
