/*
 * Maps an order record with snake_case JSON keys such as cf_order_id, order_status and
 * payment_session_id onto .NET properties for Newtonsoft.Json. Each public property wraps one
 * private field: the getter returns it, and the setter stores a new value only when it differs
 * from the current one. Every property carries NullValueHandling.Ignore, so null values are left
 * out when the object is written and JSON nulls are skipped when it is read. Nothing here
 * validates or converts values, so callers read the properties as they arrive after
 * deserialization.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Payments
{
    /// <summary>
    /// Holds the fields of one order as independent values, with no rules between fields and no
    /// required order for setting them.
    /// </summary>
    public class CashFreeGetInfoOrderObject
    {
        /// <summary>
        /// The backing fields start null, and the amount starts as a null double?, until a JSON
        /// value or a setter fills them, so any key missing from the JSON stays null.
        /// </summary>
        private string _cf_order_id;
        private string _order_id;
        private string _entity;
        private string _order_currency;
        private double? _order_amount;
        private string _order_status;
        private string _payment_session_id;
        private string _order_note;
        private string _order_expiry_time;

        [JsonProperty("cf_order_id", NullValueHandling = NullValueHandling.Ignore)]
        public string CfOrderId
        {
            get
            {
                return _cf_order_id;
            }
            set
            {
                // For strings, != compares contents, so assigning equal text keeps the existing
                // reference and has no other effect, because no event or flag is raised either
                // way.
                if (_cf_order_id != value)
                {
                    _cf_order_id = value;
                }
            }
        }


        [JsonProperty("order_id", NullValueHandling = NullValueHandling.Ignore)]
        public string OrderId
        {
            get
            {
                return _order_id;
            }
            set
            {
                if (_order_id != value)
                {
                    _order_id = value;
                }
            }
        }


        [JsonProperty("entity", NullValueHandling = NullValueHandling.Ignore)]
        public string Entity
        {
            get
            {
                return _entity;
            }
            set
            {
                if (_entity != value)
                {
                    _entity = value;
                }
            }
        }


        [JsonProperty("order_currency", NullValueHandling = NullValueHandling.Ignore)]
        public string OrderCurrency
        {
            get
            {
                return _order_currency;
            }
            set
            {
                if (_order_currency != value)
                {
                    _order_currency = value;
                }
            }
        }


        /// <summary>
        /// Unlike the other properties, the amount is a nullable double, so a JSON number binds to
        /// it directly and a missing amount stays null rather than becoming 0.
        /// </summary>
        [JsonProperty("order_amount", NullValueHandling = NullValueHandling.Ignore)]
        public double? OrderAmount
        {
            get
            {
                return _order_amount;
            }
            set
            {
                // Lifted nullable comparison: null != 5.0 is true and null != null is false, so
                // assigning null over null leaves the field untouched.
                if (_order_amount != value)
                {
                    _order_amount = value;
                }
            }
        }

        
        [JsonProperty("order_status", NullValueHandling = NullValueHandling.Ignore)]
        public string OrderStatus
        {
            get
            {
                return _order_status;
            }
            set
            {
                if (_order_status != value)
                {
                    _order_status = value;
                }
            }
        }


        [JsonProperty("payment_session_id", NullValueHandling = NullValueHandling.Ignore)]
        public string PaymentSessionId
        {
            get
            {
                return _payment_session_id;
            }
            set
            {
                if (_payment_session_id != value)
                {
                    _payment_session_id = value;
                }
            }
        }


        [JsonProperty("order_note", NullValueHandling = NullValueHandling.Ignore)]
        public string OrderNote
        {
            get
            {
                return _order_note;
            }
            set
            {
                if (_order_note != value)
                {
                    _order_note = value;
                }
            }
        }


        /// <summary>
        /// The expiry time is kept as a string and no date parsing is applied to it, so callers
        /// must parse the text themselves.
        /// </summary>
        [JsonProperty("order_expiry_time", NullValueHandling = NullValueHandling.Ignore)]
        public string OrderExpiryTime
        {
            get
            {
                return _order_expiry_time;
            }
            set
            {
                if (_order_expiry_time != value)
                {
                    _order_expiry_time = value;
                }
            }
        }

    }
}
