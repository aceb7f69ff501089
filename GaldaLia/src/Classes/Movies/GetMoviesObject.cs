/*
 * Reads the api_status of a movie list into Status; null leaves 0.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Movies
{
    public class GetMoviesObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }
    }
}
