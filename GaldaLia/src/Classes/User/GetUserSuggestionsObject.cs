/*
 * Deserialization target for suggestions: api_status plus two separate user lists, general
 * suggestions and those read from the contacts_suggestions key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;

namespace GaldaLia.Classes.User
{
    public class GetUserSuggestionsObject
    {
        /// <summary>
        /// Left at 0 when api_status is missing or null.
        /// </summary>
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }

        [JsonProperty("suggestions", NullValueHandling = NullValueHandling.Ignore)]
        public List<UserDataObject> Suggestions { get; set; }

        [JsonProperty("contacts_suggestions", NullValueHandling = NullValueHandling.Ignore)]
        public List<UserDataObject> ContactsSuggestions { get; set; }
    }
}
