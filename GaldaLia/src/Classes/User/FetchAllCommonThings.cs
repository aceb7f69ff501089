/*
 * Maps api_status to Status and things to a UserDataObject list; a null status stays 0, a null
 * list stays null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;

namespace GaldaLia.Classes.User
{
    public class FetchAllCommonThings
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }

        [JsonProperty("things", NullValueHandling = NullValueHandling.Ignore)]
        public List<UserDataObject> Things { get; set; }
    }
}
