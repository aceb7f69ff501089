/*
 * Reads api_status into Status and posts into a PostDataObject list; a null status stays 0, absent
 * posts leave Posts null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using GaldaLia.Classes.Posts;

namespace GaldaLia.Classes.User
{
    public class PostsActivitiesFetch
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }

        [JsonProperty("posts", NullValueHandling = NullValueHandling.Ignore)]
        public List<PostDataObject> Posts { get; set; }
    }
}
