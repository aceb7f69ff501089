using Newtonsoft.Json;

namespace GaldaLia.Classes.Address
{
    public class CreateAddressObject
    {
        /// <summary>
        /// {
        ///  api_status: 200,
        /// message: "Your address has been added successfully"
        /// }
        /// </summary>
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public long Status { get; set; }

        [JsonProperty("message", NullValueHandling = NullValueHandling.Ignore)]
        public string Message { get; set; }
    }
}
