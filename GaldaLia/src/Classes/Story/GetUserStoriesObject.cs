using Newtonsoft.Json;

namespace GaldaLia.Classes.Story
{
    /// <summary>
    /// Reads the api_status of a user's stories into Status; null leaves 0.
    /// </summary>
    public class GetUserStoriesObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }
    }
}
