/*
 * Takes the api_status of a message details reply as Status; null keeps 0.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Message
{
    public class DetailsMessagesObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }
    }
}
