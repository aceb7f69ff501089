/*
 * Describes a JSON reply holding a status value and a list of session records, so that Json.NET
 * can map it onto objects. The outer class carries api_status and the data array, and each array
 * element becomes a nested SessionsDataObject. Every value is a plain string behind a property,
 * and nothing is parsed or checked. Renaming a C# property is harmless, but changing a
 * JsonProperty string breaks the mapping to the wire key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GaldaLia.Classes.Global
{
    public class FetchSessionsObject
    {
        private string Api_status;
        private List<SessionsDataObject> _Data;

        /// <summary>
        /// Status is a string, so the server's value is kept as text whether it arrives as "200" or
        /// 200, and any comparison with it must be a string comparison.
        /// </summary>
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public string Status
        {
            get => Api_status;
            set => Api_status = value;
        }

        /// <summary>
        /// Because of NullValueHandling.Ignore, a missing or null "data" key leaves Data null
        /// rather than an empty list, so callers must null-check it before iterating.
        /// </summary>
        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public List<SessionsDataObject> Data
        {
            get => _Data;
            set => _Data = value;
        }

        /// <summary>
        /// One element of the data array. All eight values, including Id, Time and IpAddress,
        /// arrive and stay as strings with no conversion.
        /// </summary>
        public class SessionsDataObject
        {
            private string _Id;
            private string User_id;
            private string Session_id;
            private string _Platform;
            private string Platform_details;
            private string _Time;
            private string _Browser;
            private string Ip_address;

            [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
            public string Id
            {
                get => _Id;
                set => _Id = value;
            }

            [JsonProperty("user_id", NullValueHandling = NullValueHandling.Ignore)]
            public string UserId
            {
                get => User_id;
                set => User_id = value;
            }

            [JsonProperty("session_id", NullValueHandling = NullValueHandling.Ignore)]
            public string SessionId
            {
                get => Session_id;
                set => Session_id = value;
            }

            [JsonProperty("platform", NullValueHandling = NullValueHandling.Ignore)]
            public string Platform
            {
                get => _Platform;
                set => _Platform = value;
            }

            [JsonProperty("platform_details", NullValueHandling = NullValueHandling.Ignore)]
            public string PlatformDetails
            {
                get => Platform_details;
                set => Platform_details = value;
            }

            [JsonProperty("time", NullValueHandling = NullValueHandling.Ignore)]
            public string Time
            {
                get => _Time;
                set => _Time = value;
            }

            [JsonProperty("browser", NullValueHandling = NullValueHandling.Ignore)]
            public string Browser
            {
                get => _Browser;
                set => _Browser = value;
            }

            [JsonProperty("ip_address", NullValueHandling = NullValueHandling.Ignore)]
            public string IpAddress
            {
                get => Ip_address;
                set => Ip_address = value;
            }
        }
    }
}
