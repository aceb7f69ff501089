/*
 * Holds one game record from the JSON reply, with name, avatar, link and url fields plus activity,
 * timing and player data. Every field, including id, active, last_play and players, is a string,
 * so any numeric or flag use needs parsing by the caller.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Games
{
    public class GamesDataObject
    {
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string Id { get; set; }
        [JsonProperty("game_name", NullValueHandling = NullValueHandling.Ignore)]
        public string GameName { get; set; }
        [JsonProperty("game_avatar", NullValueHandling = NullValueHandling.Ignore)]
        public string GameAvatar { get; set; }
        [JsonProperty("game_link", NullValueHandling = NullValueHandling.Ignore)]
        public string GameLink { get; set; }
        [JsonProperty("active", NullValueHandling = NullValueHandling.Ignore)]
        public string Active { get; set; }
        [JsonProperty("time", NullValueHandling = NullValueHandling.Ignore)]
        public string Time { get; set; }
        [JsonProperty("url", NullValueHandling = NullValueHandling.Ignore)]
        public string Url { get; set; }
        [JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }
        [JsonProperty("last_play", NullValueHandling = NullValueHandling.Ignore)]
        public string LastPlay { get; set; }
        /// <summary>
        /// A count such as "12" arrives as text and must be parsed before it is compared or summed.
        /// </summary>
        [JsonProperty("players", NullValueHandling = NullValueHandling.Ignore)]
        public string Players { get; set; }
    }
}
