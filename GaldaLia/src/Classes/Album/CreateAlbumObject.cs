/*
 * Json.NET fills this from a reply with "api_status" as an int and "data" as a PostDataObject, and
 * skips JSON nulls so each keeps its default.
 */
using Newtonsoft.Json;
using GaldaLia.Classes.Posts;

namespace GaldaLia.Classes.Album
{
    public class CreateAlbumObject
    {
        private int StatusValue;
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get => StatusValue; set => StatusValue = value; }

        private PostDataObject DataValue;
        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public PostDataObject Data { get => DataValue; set => DataValue = value; }
    }
}
