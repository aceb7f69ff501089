/*
 * Describes the JSON response returned when a pock is created and maps it through Newtonsoft.Json
 * attributes: a top-level status and message, plus a nested data object with the id fields, a dt
 * value and the attached user record. Every property uses NullValueHandling.Ignore, so a JSON null
 * leaves the field at its default on reading and a null property is left out on writing.
 */
using Newtonsoft.Json;
using GaldaLia.Classes.Global;

namespace GaldaLia.Classes.Pocks
{
    public class CreatePockObject
    {
        /// <summary>
        /// Stays 0 when "api_status" is missing or null, so callers cannot tell an absent status
        /// from a literal 0.
        /// </summary>
        private int _apiStatus;
        private string _messageData;
        private Datum _data;
        
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status
        {
            get => _apiStatus;
            set => _apiStatus = value;
        }

        [JsonProperty("message_data", NullValueHandling = NullValueHandling.Ignore)]
        public string MessageData
        {
            get => _messageData;
            set => _messageData = value;
        }

        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public Datum Data
        {
            get => _data;
            set => _data = value;
        }

        /// <summary>
        /// Nested payload type; its fields are all null until the matching JSON keys are present.
        /// </summary>
        public class Datum
        {
            private string _id;
            private string _receivedUserId;
            private string _sendUserId;
            private string _dt;
            /// <summary>
            /// Filled from the "user_data" JSON object through the shared UserDataObject type; null
            /// when the key is missing.
            /// </summary>
            private UserDataObject _userData;

            [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
            public string Id
            {
                get => _id;
                set => _id = value;
            }

            [JsonProperty("received_user_id", NullValueHandling = NullValueHandling.Ignore)]
            public string ReceivedUserId
            {
                get => _receivedUserId;
                set => _receivedUserId = value;
            }

            [JsonProperty("send_user_id", NullValueHandling = NullValueHandling.Ignore)]
            public string SendUserId
            {
                get => _sendUserId;
                set => _sendUserId = value;
            }

            [JsonProperty("dt", NullValueHandling = NullValueHandling.Ignore)]
            public string Dt
            {
                get => _dt;
                set => _dt = value;
            }

            [JsonProperty("user_data", NullValueHandling = NullValueHandling.Ignore)]
            public UserDataObject UserData
            {
                get => _userData;
                set => _userData = value;
            }
        }
    }
}
