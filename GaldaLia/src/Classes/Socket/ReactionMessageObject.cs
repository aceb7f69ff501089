/*
 * Maps a socket reaction event: a status, the reactions value and the message id, all held as
 * strings.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Socket
{
    public class ReactionMessageObject
    {
        private string status;
        private string reactions;
        private string id;

        [JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
        public string Status { get => status; set => status = value; }

        /// <summary>
        /// This is one string rather than a list, so any structure inside it is left to the reader.
        /// </summary>
        [JsonProperty("reactions", NullValueHandling = NullValueHandling.Ignore)]
        public string Reactions { get => reactions; set => reactions = value; }

        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string Id { get => id; set => id = value; }
    }
}
