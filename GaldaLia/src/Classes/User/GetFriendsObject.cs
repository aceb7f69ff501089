/*
 * Maps a friends response from JSON with Newtonsoft.Json: an api_status code plus a nested data
 * object that holds the following and followers user lists.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;

namespace GaldaLia.Classes.User
{
    public class GetFriendsObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }

        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public Data DataFriends { get; set; }

        /// <summary>
        /// Kept nested, so both lists stay null when the data key is missing or null.
        /// </summary>
        public  class Data
        {
            [JsonProperty("following", NullValueHandling = NullValueHandling.Ignore)]
            public List<UserDataObject> Following { get; set; }

            [JsonProperty("followers", NullValueHandling = NullValueHandling.Ignore)]
            public List<UserDataObject> Followers { get; set; }
        }
    }
}
