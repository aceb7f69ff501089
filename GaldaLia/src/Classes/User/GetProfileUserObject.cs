/*
 * Maps the api_status of a profile fetch to Status; null keeps 0.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.User
{
    public class GetProfileUserObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }
    }
}
