/*
 * Maps a post's reaction summary: whether the viewer reacted, the reaction type, a total count,
 * and six entries under the JSON keys "1" to "6".
 */
using System;
using Newtonsoft.Json;
// ReSharper disable All

namespace GaldaLia.Classes.Posts
{
    public class Reaction
    {
        [JsonProperty("is_reacted", NullValueHandling = NullValueHandling.Ignore)]
        public bool? IsReacted { get; set; }

        [JsonProperty("type", NullValueHandling = NullValueHandling.Ignore)]
        public string Type { get; set; }

        /// <summary>
        /// Count is a non-nullable long, so a missing or null "count" key leaves it at 0, not null.
        /// </summary>
        [JsonProperty("count", NullValueHandling = NullValueHandling.Ignore)]
        public long Count { get; set; }

        /// <summary>
        /// Only the JsonProperty strings "1" to "6" bind these six properties, and the property
        /// names play no part in the mapping.
        /// </summary>
        [JsonProperty("1", NullValueHandling = NullValueHandling.Ignore)]
        public string Like { get; set; }

        [JsonProperty("2", NullValueHandling = NullValueHandling.Ignore)]
        public string Love { get; set; }

        [JsonProperty("3", NullValueHandling = NullValueHandling.Ignore)]
        public string HaHa { get; set; }

        [JsonProperty("4", NullValueHandling = NullValueHandling.Ignore)]
        public string Wow { get; set; }

        [JsonProperty("5", NullValueHandling = NullValueHandling.Ignore)]
        public string Sad { get; set; }

        [JsonProperty("6", NullValueHandling = NullValueHandling.Ignore)]
        public string Angry { get; set; }
    }
}
