/*
 * Describes the publisher of a post as a JSON object. It inherits UserDataObject and adds page,
 * contact and rating fields, which Newtonsoft.Json maps from snake_case keys. Numeric and boolean
 * fields are nullable, so a key missing from the payload leaves them null instead of 0 or false.
 */
using GaldaLia.Classes.Global;
using Newtonsoft.Json;
// ReSharper disable All

namespace GaldaLia.Classes.Posts
{
    public class PublisherPost : UserDataObject
    {
        /// <summary>
        /// With NullValueHandling.Ignore, a JSON null leaves the property as it was when reading,
        /// and a null property is left out when writing; every field in this class uses it.
        /// </summary>
        [JsonProperty("page_id", NullValueHandling = NullValueHandling.Ignore)]
        public long? PageId { get; set; }

        [JsonProperty("page_name", NullValueHandling = NullValueHandling.Ignore)]
        public string PageName { get; set; }

        [JsonProperty("page_title", NullValueHandling = NullValueHandling.Ignore)]
        public string PageTitle { get; set; }

        [JsonProperty("page_description", NullValueHandling = NullValueHandling.Ignore)]
        public string PageDescription { get; set; }

        [JsonProperty("page_category", NullValueHandling = NullValueHandling.Ignore)]
        public long? PageCategory { get; set; }

        [JsonProperty("company", NullValueHandling = NullValueHandling.Ignore)]
        public string Company { get; set; }

        [JsonProperty("phone", NullValueHandling = NullValueHandling.Ignore)]
        public string Phone { get; set; }

        [JsonProperty("call_action_type", NullValueHandling = NullValueHandling.Ignore)]
        public long? CallActionType { get; set; }

        [JsonProperty("call_action_type_url", NullValueHandling = NullValueHandling.Ignore)]
        public string CallActionTypeUrl { get; set; }

        /// <summary>
        /// Newtonsoft matches the key string exactly, so changing "instgram" here changes which
        /// payload key is read and written.
        /// </summary>
        [JsonProperty("instgram", NullValueHandling = NullValueHandling.Ignore)]
        public string Instgram { get; set; }

        [JsonProperty("boosted", NullValueHandling = NullValueHandling.Ignore)]
        public long? Boosted { get; set; }

        [JsonProperty("rating", NullValueHandling = NullValueHandling.Ignore)]
        public long? Rating { get; set; }

        [JsonProperty("category", NullValueHandling = NullValueHandling.Ignore)]
        public string Category { get; set; }

        /// <summary>
        /// The key "is_page_onwer" is matched literally, like every JsonProperty name in this
        /// class.
        /// </summary>
        [JsonProperty("is_page_onwer", NullValueHandling = NullValueHandling.Ignore)]
        public bool? IsPageOnwer { get; set; }
    }
}
