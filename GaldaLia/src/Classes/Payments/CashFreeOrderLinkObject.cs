/*
 * Models an order record in snake_case JSON: order identifiers, creation and expiry times, amount,
 * currency, note, status and a payment session id, together with nested customer details and order
 * metadata. Payments, refunds and settlements are three separate properties that share the
 * CashFreePaymentsObject type. Each property wraps a private field with an assign-if-different
 * setter and carries NullValueHandling.Ignore, so nulls are omitted on output and skipped on
 * input.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Payments
{
    /// <summary>
    /// No property is derived from another, so a caller can fill the properties in any order or
    /// leave any of them null.
    /// </summary>
    public class CashFreeOrderLinkObject
    {
        private string _cf_order_id;
        /// <summary>
        /// created_at and order_expiry_time are stored as strings, and no date parsing happens on
        /// these properties.
        /// </summary>
        private string _created_at;
        private CustomerDetailsObject _customer_details;
        private string _entity;
        /// <summary>
        /// The amount is a string here, while CashFreeGetInfoOrderObject holds the same
        /// order_amount key as double?, so moving a value between the two needs parsing or
        /// formatting.
        /// </summary>
        private string _order_amount;
        private string _order_currency;
        private string _order_expiry_time;
        private string _order_id;
        private CashFreeMetaObject _order_meta;
        private string _order_note;
        private string _order_status;
        private string _payment_session_id;
        private CashFreePaymentsObject _payments;
        private CashFreePaymentsObject _refunds;
        private CashFreePaymentsObject _settlements;

        /// <summary>
        /// cf_order_id and order_id are separate keys held in separate fields, and nothing here
        /// keeps them consistent.
        /// </summary>
        [JsonProperty("cf_order_id", NullValueHandling = NullValueHandling.Ignore)]
        public string CfOrderId
        {
            get
            {
                return _cf_order_id;
            }
            set
            {
                if (_cf_order_id != value)
                {
                    _cf_order_id = value;
                }
            }
        }


        [JsonProperty("created_at", NullValueHandling = NullValueHandling.Ignore)]
        public string CreatedAt
        {
            get
            {
                return _created_at;
            }
            set
            {
                if (_created_at != value)
                {
                    _created_at = value;
                }
            }
        }


        /// <summary>
        /// A JSON null for customer_details is skipped, so the property keeps whatever it held
        /// before, which is null on a freshly created object.
        /// </summary>
        [JsonProperty("customer_details", NullValueHandling = NullValueHandling.Ignore)]
        public CustomerDetailsObject CustomerDetails
        {
            get
            {
                return _customer_details;
            }
            set
            {
                if (_customer_details != value)
                {
                    _customer_details = value;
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


        [JsonProperty("order_amount", NullValueHandling = NullValueHandling.Ignore)]
        public string OrderAmount
        {
            get
            {
                return _order_amount;
            }
            set
            {
                if (_order_amount != value)
                {
                    _order_amount = value;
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


        [JsonProperty("order_meta", NullValueHandling = NullValueHandling.Ignore)]
        public CashFreeMetaObject OrderMeta
        {
            get
            {
                return _order_meta;
            }
            set
            {
                if (_order_meta != value)
                {
                    _order_meta = value;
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
        /// order_status is free text, and no set of allowed statuses is defined here, so callers
        /// compare the strings themselves.
        /// </summary>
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


        /// <summary>
        /// payment_session_id is carried as an opaque string, and nothing here generates or checks
        /// it.
        /// </summary>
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


        /// <summary>
        /// payments, refunds and settlements are held in three separate fields, so they share a
        /// type but not data.
        /// </summary>
        [JsonProperty("payments", NullValueHandling = NullValueHandling.Ignore)]
        public CashFreePaymentsObject Payments
        {
            get
            {
                return _payments;
            }

            set
            {
                if (_payments != value)
                {
                    _payments = value;
                }
            }
        }


        [JsonProperty("refunds", NullValueHandling = NullValueHandling.Ignore)]
        public CashFreePaymentsObject Refunds
        {
            get
            {
                return _refunds;
            }

            set
            {
                if (_refunds != value)
                {
                    _refunds = value;
                }
            }
        }

        [JsonProperty("settlements", NullValueHandling = NullValueHandling.Ignore)]
        public CashFreePaymentsObject Settlements
        {
            get
            {
                return _settlements;
            }

            set
            {
                if (_settlements != value)
                {
                    _settlements = value;
                }
            }
        }
    }
}
