/*
 * Deserialization target for a full profile response: api_status, the user's own data, and lists
 * of followers, following, liked pages, joined groups and family. Each list stays null when its
 * key is missing or null, so callers must check before iterating.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;

namespace GaldaLia.Classes.User
{
    public class GetUserDataObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }

        [JsonProperty("user_data", NullValueHandling = NullValueHandling.Ignore)]
        public UserDataObject UserData { get; set; }

        [JsonProperty("followers", NullValueHandling = NullValueHandling.Ignore)]
        public List<UserDataObject> Followers { get; set; }

        [JsonProperty("following", NullValueHandling = NullValueHandling.Ignore)]
        public List<UserDataObject> Following { get; set; }

        [JsonProperty("liked_pages", NullValueHandling = NullValueHandling.Ignore)]
        public List<PageDataObject> LikedPages { get; set; }

        [JsonProperty("joined_groups", NullValueHandling = NullValueHandling.Ignore)]
        public List<GroupDataObject> JoinedGroups { get; set; }

        /// <summary>
        /// Family entries use FamilyObject rather than UserDataObject.
        /// </summary>
        [JsonProperty("family", NullValueHandling = NullValueHandling.Ignore)]
        public List<FamilyObject> Family { get; set; }
    }
}
