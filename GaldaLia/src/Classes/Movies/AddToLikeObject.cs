/*
 * Maps the api_status of a movie like to ApiStatus; a null keeps 0.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Movies
{
    public class AddToLikeObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int ApiStatus { get; set; }
    }
}
