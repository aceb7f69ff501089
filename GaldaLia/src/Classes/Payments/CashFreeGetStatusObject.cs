/*
 * Binds a status response whose keys are camelCase (orderStatus, txStatus, referenceId and so on)
 * to nine string properties for Newtonsoft.Json. Each property guards a private field and stores a
 * new value only when it differs from the current one. Every value is typed as string, including
 * the amount and the transaction time, so any numeric or date handling falls to the caller.
 * NullValueHandling.Ignore on each property drops nulls on output and skips JSON nulls on input.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Payments
{
   /// <summary>
   /// A plain data holder whose properties do not depend on one another and can be set in any
   /// order.
   /// </summary>
   public class CashFreeGetStatusObject
    {
        private string _orderStatus;
        private string _orderAmount;
        private string _status;
        private string _txStatus;
        private string _txTime;
        private string _txMsg;
        private string _referenceId;
        private string _paymentMode;
        private string _orderCurrency;

        /// <summary>
        /// OrderStatus and Status come from two distinct keys, "orderStatus" and "status", and live
        /// in separate fields, and nothing here links or reconciles them.
        /// </summary>
        [JsonProperty("orderStatus", NullValueHandling = NullValueHandling.Ignore)]
        public string OrderStatus
        {
            get
            {
                return _orderStatus;
            }
            set
            {
                if (_orderStatus != value)
                {
                    _orderStatus = value;
                }
            }
        }


        /// <summary>
        /// The amount is text, not a number, so a caller comparing amounts must parse it first:
        /// "100.00" and "100" are different strings but the same amount.
        /// </summary>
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


        [JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
        public string Status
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


        [JsonProperty("txStatus", NullValueHandling = NullValueHandling.Ignore)]
        public string TxStatus
        {
            get
            {
                return _txStatus;
            }
            set
            {
                if (_txStatus != value)
                {
                    _txStatus = value;
                }
            }
        }


        /// <summary>
        /// The transaction time stays as the raw string, and no date conversion is applied on this
        /// property.
        /// </summary>
        [JsonProperty("txTime", NullValueHandling = NullValueHandling.Ignore)]
        public string TxTime
        {
            get
            {
                return _txTime;
            }
            set
            {
                if (_txTime != value)
                {
                    _txTime = value;
                }
            }
        }


        [JsonProperty("txMsg", NullValueHandling = NullValueHandling.Ignore)]
        public string TxMsg
        {
            get
            {
                return _txMsg;
            }
            set
            {
                if (_txMsg != value)
                {
                    _txMsg = value;
                }
            }
        }


        [JsonProperty("referenceId", NullValueHandling = NullValueHandling.Ignore)]
        public string ReferenceId
        {
            get
            {
                return _referenceId;
            }
            set
            {
                if (_referenceId != value)
                {
                    _referenceId = value;
                }
            }
        }


        [JsonProperty("paymentMode", NullValueHandling = NullValueHandling.Ignore)]
        public string PaymentMode
        {
            get
            {
                return _paymentMode;
            }
            set
            {
                if (_paymentMode != value)
                {
                    _paymentMode = value;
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



    }
}
