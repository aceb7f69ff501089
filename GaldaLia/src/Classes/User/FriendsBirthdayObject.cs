/*
 * Holds api_status as Status and users as a UserDataObject list; a null status keeps 0, absent
 * users leaves Users null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;

namespace GaldaLia.Classes.User
{
    public class FriendsBirthdayObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }

        [JsonProperty("users", NullValueHandling = NullValueHandling.Ignore)]
        public List<UserDataObject> Users { get; set; }
    }
}
