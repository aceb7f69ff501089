/*
 * Binds a list response of pokes: an api_status code plus a data array whose entries hold an id,
 * the receiving and sending user ids, a dt value and a user_data field. The user_data value may
 * arrive as a boolean, an array or an object, so it is stored in the UserDataUnion struct and read
 * through UserDataUnionConverter, which is named on the property itself. Unlike the payment types,
 * these setters assign directly with no comparison.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;

namespace GaldaLia.Classes.Pocks
{
    public class PokeObject
    {
        private int _status;
        private List<Datum> _data;

        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status
        {
            get
            {
                return _status;
            }
            set
            {
                if (_status != value)
                {
                    _status = value;
                }
            }
        }

        /// <summary>
        /// Data is null until a data array is read or a list is assigned. The setter stores the
        /// caller's list reference, so later changes to that list show through this property.
        /// </summary>
        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public List<Datum> Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
            }
        }

        public class Datum
        {
            private string _id;
            private string _receivedUserId;
            private string _sendUserId;
            private string _dt;
            private UserDataUnion? _userData;
            [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
            public string Id
            {
                get
                {
                    return _id;
                }
                set
                {
                    _id = value;
                }
            }

            [JsonProperty("received_user_id", NullValueHandling = NullValueHandling.Ignore)]
            public string ReceivedUserId
            {
                get
                {
                    return _receivedUserId;
                }
                set
                {
                    _receivedUserId = value;
                }
            }

            [JsonProperty("send_user_id", NullValueHandling = NullValueHandling.Ignore)]
            public string SendUserId
            {
                get
                {
                    return _sendUserId;
                }
                set
                {
                    _sendUserId = value;
                }
            }

            /// <summary>
            /// dt is kept as the raw string, with no date conversion.
            /// </summary>
            [JsonProperty("dt", NullValueHandling = NullValueHandling.Ignore)]
            public string Dt
            {
                get
                {
                    return _dt;
                }
                set
                {
                    _dt = value;
                }
            }

            /// <summary>
            /// The converter named on the property applies even when the serializer settings do not
            /// list it, and the nullable type lets the property stay null when user_data is absent
            /// from the JSON.
            /// </summary>
            [JsonProperty("user_data", NullValueHandling = NullValueHandling.Ignore)]
            [JsonConverter(typeof(UserDataUnionConverter))]
            public UserDataUnion? UserData
            {
                get
                {
                    return _userData;
                }
                set
                {
                    _userData = value;
                }
            }
        }
    }

    /// <summary>
    /// Each implicit conversion fills exactly one member: UserDataUnion u = true; gives Bool = true
    /// and leaves AnythingArray and UserDataClass null. A default value has all three members null.
    /// The fields are public, so code can set more than one, and the converter then writes the
    /// first non-null member in the order Bool, array, object.
    /// </summary>
    public struct UserDataUnion
    {
        public bool? Bool;
        public List<object> AnythingArray;
        public UserDataObject UserDataClass;

        public static implicit operator UserDataUnion(bool @bool)
        {
            UserDataUnion unionObj = new UserDataUnion {Bool = @bool};
            return unionObj;
        }

        public static implicit operator UserDataUnion(List<object> anythingArray)
        {
            UserDataUnion unionObj = new UserDataUnion {AnythingArray = anythingArray};
            return unionObj;
        }

        public static implicit operator UserDataUnion(UserDataObject userDataClass)
        {
            UserDataUnion unionObj = new UserDataUnion {UserDataClass = userDataClass};
            return unionObj;
        }
    }
}
