/*
 * Maps a game list reply; unlike the other replies its api_status is read as a string, and data
 * holds GamesDataObject items.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Games
{
    public class FetchGamesObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public string Status { get; set; }
        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public System.Collections.Generic.List<GamesDataObject> Data { get; set; }
    }
}
