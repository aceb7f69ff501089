/*
 * Maps one address record from a JSON answer onto properties backed by private fields. Because
 * nulls are ignored, a null JSON value leaves a property at its prior value, so on a fresh object
 * the strings stay null and Time stays 0. Selected has no JsonProperty, yet Json.NET still maps it
 * by its name, so it stays false unless the JSON has a "selected" key or other code sets it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GaldaLia.Classes.Address
{
    public class AddressDataObject
    {
        private string _Id, _UserId, _Name, _Phone, _Country, _City, _Zip, _Address;
        private long _Time;
        private bool _Selected;

        /// <summary>
        /// id: "1",
        /// user_id: "1",
        /// country: "EG",
        /// city: "Mansoura",
        /// zip: "123456",
        /// address: "123456",
        /// time: 1632610505
        /// </summary>
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string Id
        {
            get => _Id;
            set => _Id = value;
        }

        /// <summary>
        /// user_id arrives as a string even when the JSON sends a number, since Json.NET converts
        /// primitive values to string.
        /// </summary>
        [JsonProperty("user_id", NullValueHandling = NullValueHandling.Ignore)]
        public string UserId
        {
            get => _UserId;
            set => _UserId = value;
        }

        [JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name
        {
            get => _Name;
            set => _Name = value;
        }

        [JsonProperty("phone", NullValueHandling = NullValueHandling.Ignore)]
        public string Phone
        {
            get => _Phone;
            set => _Phone = value;
        }

        [JsonProperty("country", NullValueHandling = NullValueHandling.Ignore)]
        public string Country
        {
            get => _Country;
            set => _Country = value;
        }

        [JsonProperty("city", NullValueHandling = NullValueHandling.Ignore)]
        public string City
        {
            get => _City;
            set => _City = value;
        }

        [JsonProperty("zip", NullValueHandling = NullValueHandling.Ignore)]
        public string Zip
        {
            get => _Zip;
            set => _Zip = value;
        }

        [JsonProperty("address", NullValueHandling = NullValueHandling.Ignore)]
        public string Address
        {
            get => _Address;
            set => _Address = value;
        }

        /// <summary>
        /// A numeric string in the JSON still converts to long; a non-numeric one makes
        /// deserialization throw.
        /// </summary>
        [JsonProperty("time", NullValueHandling = NullValueHandling.Ignore)]
        public long Time
        {
            get => _Time;
            set => _Time = value;
        }

        public bool Selected
        {
            get => _Selected;
            set => _Selected = value;
        }

    }
}
