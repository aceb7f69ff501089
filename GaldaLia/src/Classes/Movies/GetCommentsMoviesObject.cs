/*
 * Reads the api_status of movie comments into Status; null leaves it 0.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Movies
{
    public class GetCommentsMoviesObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }
    }
}
