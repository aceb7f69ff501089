/*
 * Groups the values of a payment request or response: an api_status code, a URL, order identifiers
 * and amount, customer contact details, return and notify URLs and a signature, plus two nested
 * objects and a hash. Thirteen properties carry explicit JSON names with NullValueHandling.Ignore.
 * The last three carry no attribute, so Newtonsoft.Json uses their property names and its default
 * null handling for them. Every setter stores a value only when it differs from the current one,
 * and the class only holds the signature and hash without computing either.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Payments
{
    public class CashFreeObject
    {
        private int _status;
        private string _url;
        private string _appId;
        private string _orderId;
        /// <summary>
        /// The amount is held as a string, so whatever format the caller places here, for example
        /// "250.00", is serialized as given, with no rounding or checking.
        /// </summary>
        private string _orderAmount;
        private string _orderCurrency;
        private string _orderNote;
        private string _customerName;
        private string _customerEmail;
        private string _customerPhone;
        private string _returnUrl;
        private string _notifyUrl;
        /// <summary>
        /// Signature and Hash are plain string slots, and this class neither builds nor verifies
        /// either of them.
        /// </summary>
        private string _signature;
        private CashFreeOrderLinkObject _orderLinkObject;
        private CashFreeCreatePaymentLinkObject _paymentLinkObject;
        private string _hash;

        /// <summary>
        /// Status is a non-nullable int, so it is 0 until set. NullValueHandling.Ignore therefore
        /// never omits it, and an unset object writes "api_status": 0.
        /// </summary>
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


        [JsonProperty("url", NullValueHandling = NullValueHandling.Ignore)]
        public string Url
        {
            get
            {
                return _url;
            }
            set
            {
                if (_url != value)
                {
                    _url = value;
                }
            }
        }


        [JsonProperty("appId", NullValueHandling = NullValueHandling.Ignore)]
        public string AppId
        {
            get
            {
                return _appId;
            }
            set
            {
                if (_appId != value)
                {
                    _appId = value;
                }
            }
        }


        [JsonProperty("orderId", NullValueHandling = NullValueHandling.Ignore)]
        public string OrderId
        {
            get
            {
                return _orderId;
            }
            set
            {
                if (_orderId != value)
                {
                    _orderId = value;
                }
            }
        }


        [JsonProperty("orderAmount", NullValueHandling = NullValueHandling.Ignore)]
        public string OrderAmount
        {
            get
            {
                return _orderAmount;
            }
            set
            {
                if (_orderAmount != value)
                {
                    _orderAmount = value;
                }
            }
        }


        [JsonProperty("orderCurrency", NullValueHandling = NullValueHandling.Ignore)]
        public string OrderCurrency
        {
            get
            {
                return _orderCurrency;
            }
            set
            {
                if (_orderCurrency != value)
                {
                    _orderCurrency = value;
                }
            }
        }


        [JsonProperty("orderNote", NullValueHandling = NullValueHandling.Ignore)]
        public string OrderNote
        {
            get
            {
                return _orderNote;
            }
            set
            {
                if (_orderNote != value)
                {
                    _orderNote = value;
                }
            }
        }


        [JsonProperty("customerName", NullValueHandling = NullValueHandling.Ignore)]
        public string CustomerName
        {
            get
            {
                return _customerName;
            }
            set
            {
                if (_customerName != value)
                {
                    _customerName = value;
                }
            }
        }


        [JsonProperty("customerEmail", NullValueHandling = NullValueHandling.Ignore)]
        public string CustomerEmail
        {
            get
            {
                return _customerEmail;
            }
            set
            {
                if (_customerEmail != value)
                {
                    _customerEmail = value;
                }
            }
        }


        [JsonProperty("customerPhone", NullValueHandling = NullValueHandling.Ignore)]
        public string CustomerPhone
        {
            get
            {
                return _customerPhone;
            }
            set
            {
                if (_customerPhone != value)
                {
                    _customerPhone = value;
                }
            }
        }


        [JsonProperty("returnUrl", NullValueHandling = NullValueHandling.Ignore)]
        public string ReturnUrl
        {
            get
            {
                return _returnUrl;
            }
            set
            {
                if (_returnUrl != value)
                {
                    _returnUrl = value;
                }
            }
        }


        [JsonProperty("notifyUrl", NullValueHandling = NullValueHandling.Ignore)]
        public string NotifyUrl
        {
            get
            {
                return _notifyUrl;
            }
            set
            {
                if (_notifyUrl != value)
                {
                    _notifyUrl = value;
                }
            }
        }


        [JsonProperty("signature", NullValueHandling = NullValueHandling.Ignore)]
        public string Signature
        {
            get
            {
                return _signature;
            }
            set
            {
                if (_signature != value)
                {
                    _signature = value;
                }
            }
        }


        /// <summary>
        /// Without a JsonProperty attribute, this property is serialized under the key
        /// "OrderLinkObject" and, under default settings, is written as null when unset.
        /// </summary>
        public CashFreeOrderLinkObject OrderLinkObject
        {
            get
            {
                return _orderLinkObject;
            }
            set
            {
                // CashFreeOrderLinkObject defines no equality operator, so != compares references,
                // and assigning a different instance with identical contents still replaces the
                // field.
                if (_orderLinkObject != value)
                {
                    _orderLinkObject = value;
                }
            }
        }


        /// <summary>
        /// This property also has no JsonProperty attribute, so its JSON key is the property name
        /// "PaymentLinkObject".
        /// </summary>
        public CashFreeCreatePaymentLinkObject PaymentLinkObject
        {
            get
            {
                return _paymentLinkObject;
            }

            set
            {
                if (_paymentLinkObject != value)
                {
                    _paymentLinkObject = value;
                }
            }
        }


        /// <summary>
        /// Hash has no attribute either, so it serializes as "Hash". It has no link to Signature,
        /// and setting one never changes the other.
        /// </summary>
        public string Hash
        {
            get
            {
                return _hash;
            }

            set
            {
                if (_hash != value)
                {
                    _hash = value;
                }
            }
        }
    }
}
