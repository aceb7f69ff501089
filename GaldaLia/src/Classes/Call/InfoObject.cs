using Newtonsoft.Json;

namespace GaldaLia.Classes.Call
{
    /// <summary>
    /// Call status reply; the api status sits in a property named Status, not ApiStatus.
    /// </summary>
    public class InfoObject
    {
        private string StatusValue;
        /// <summary>
        /// Gets or sets the api status.
        /// </summary>
        /// <value>The api status.</value>
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public string Status { get => StatusValue; set => StatusValue = value; }

        private string TextValue;
        /// <summary>
        /// Gets or sets the api text.
        /// </summary>
        /// <value>The api text.</value>
        [JsonProperty("api_text", NullValueHandling = NullValueHandling.Ignore)]
        public string Text { get => TextValue; set => TextValue = value; }

        private string VersionValue;
        /// <summary>
        /// Gets or sets the api version.
        /// </summary>
        /// <value>The api version.</value>
        [JsonProperty("api_version", NullValueHandling = NullValueHandling.Ignore)]
        public string Version { get => VersionValue; set => VersionValue = value; }

        /// <summary>
        /// Call type and status are raw strings; with NullValueHandling.Ignore a null in JSON
        /// leaves them null too.
        /// </summary>
        private string CallTypeValue;
        [JsonProperty("call_type", NullValueHandling = NullValueHandling.Ignore)]
        public string CallType { get => CallTypeValue; set => CallTypeValue = value; }

        private string CallStatusValue;
        [JsonProperty("call_status", NullValueHandling = NullValueHandling.Ignore)]
        public string CallStatus { get => CallStatusValue; set => CallStatusValue = value; }
    }
}
