/*
 * Holds the result fields of a payment transaction as read from JSON by Newtonsoft.Json, with one
 * property per snake_case key named in its JsonProperty attribute. Every property is a string, so
 * amounts, rates, charges, status codes and dates arrive as text and need parsing before any
 * arithmetic or ordering. Each attribute sets NullValueHandling.Ignore, so a JSON null or an
 * absent key leaves the property null, and callers must null-check before parsing. The type has no
 * behaviour of its own; its public setters let the serializer fill it.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Payments
{
    public class SuccessAamarPayObject
    {
        /// <summary>
        /// The quoted key in each attribute, not the C# property name, decides which JSON field
        /// binds. Renaming a property is harmless, but editing a quoted key changes what is read.
        /// </summary>
        [JsonProperty("pg_txnid", NullValueHandling = NullValueHandling.Ignore)]
        public string PgTxnid { get;  set; }

        [JsonProperty("mer_txnid", NullValueHandling = NullValueHandling.Ignore)]
        public string MerTxnid { get;  set; }

        [JsonProperty("risk_title", NullValueHandling = NullValueHandling.Ignore)]
        public string RiskTitle { get;  set; }

        [JsonProperty("risk_level", NullValueHandling = NullValueHandling.Ignore)]
        public string RiskLevel { get;  set; }

        [JsonProperty("cus_name", NullValueHandling = NullValueHandling.Ignore)]
        public string CusName { get;  set; }

        [JsonProperty("cus_email", NullValueHandling = NullValueHandling.Ignore)]
        public string CusEmail { get;  set; }

        [JsonProperty("cus_phone", NullValueHandling = NullValueHandling.Ignore)]
        public string CusPhone { get;  set; }

        [JsonProperty("desc", NullValueHandling = NullValueHandling.Ignore)]
        public string Desc { get;  set; }

        [JsonProperty("merchant_id", NullValueHandling = NullValueHandling.Ignore)]
        public string MerchantId { get;  set; }

        [JsonProperty("store_id", NullValueHandling = NullValueHandling.Ignore)]
        public string StoreId { get;  set; }

        /// <summary>
        /// amount and amount_bdt are separate keys and both stay as text. A value such as "100.00"
        /// must be parsed, and parsing it under a culture whose decimal separator is a comma would
        /// misread it.
        /// </summary>
        [JsonProperty("amount", NullValueHandling = NullValueHandling.Ignore)]
        public string Amount { get;  set; }

        [JsonProperty("amount_bdt", NullValueHandling = NullValueHandling.Ignore)]
        public string AmountBdt { get;  set; }

        /// <summary>
        /// pay_status, status_code and status_title are three separate text fields. Checks against
        /// them are string comparisons, so "2" and "02" count as different values.
        /// </summary>
        [JsonProperty("pay_status", NullValueHandling = NullValueHandling.Ignore)]
        public string PayStatus { get;  set; }

        [JsonProperty("status_code", NullValueHandling = NullValueHandling.Ignore)]
        public string StatusCode { get;  set; }

        [JsonProperty("status_title", NullValueHandling = NullValueHandling.Ignore)]
        public string StatusTitle { get;  set; }

        [JsonProperty("cardnumber", NullValueHandling = NullValueHandling.Ignore)]
        public string Cardnumber { get;  set; }

        [JsonProperty("approval_code", NullValueHandling = NullValueHandling.Ignore)]
        public string ApprovalCode { get;  set; }

        [JsonProperty("payment_processor", NullValueHandling = NullValueHandling.Ignore)]
        public string PaymentProcessor { get;  set; }

        [JsonProperty("bank_trxid", NullValueHandling = NullValueHandling.Ignore)]
        public string BankTrxid { get;  set; }

        [JsonProperty("payment_type", NullValueHandling = NullValueHandling.Ignore)]
        public string PaymentType { get; set; }

        /// <summary>
        /// error_code and error_title are plain strings too, and are null when the response has no
        /// such key or a null value.
        /// </summary>
        [JsonProperty("error_code", NullValueHandling = NullValueHandling.Ignore)]
        public string ErrorCode { get; set; }

        [JsonProperty("error_title", NullValueHandling = NullValueHandling.Ignore)]
        public string ErrorTitle { get;  set; }

        [JsonProperty("bin_country", NullValueHandling = NullValueHandling.Ignore)]
        public string BinCountry { get;  set; }

        [JsonProperty("bin_issuer", NullValueHandling = NullValueHandling.Ignore)]
        public string BinIssuer { get;  set; }

        [JsonProperty("bin_cardtype", NullValueHandling = NullValueHandling.Ignore)]
        public string BinCardtype { get;  set; }

        [JsonProperty("bin_cardcategory", NullValueHandling = NullValueHandling.Ignore)]
        public string BinCardcategory { get;  set; }

        /// <summary>
        /// date and date_processed are kept as raw text rather than DateTime, so no timestamp
        /// format is assumed and a malformed date cannot make deserialization fail here.
        /// </summary>
        [JsonProperty("date", NullValueHandling = NullValueHandling.Ignore)]
        public string Date { get;  set; }

        [JsonProperty("date_processed", NullValueHandling = NullValueHandling.Ignore)]
        public string DateProcessed { get;  set; }

        [JsonProperty("amount_currency", NullValueHandling = NullValueHandling.Ignore)]
        public string AmountCurrency { get;  set; }

        /// <summary>
        /// rec_amount, processing_ratio and processing_charge look numeric but are textual. Any
        /// derived figure needs each one null-checked and parsed first.
        /// </summary>
        [JsonProperty("rec_amount", NullValueHandling = NullValueHandling.Ignore)]
        public string RecAmount { get;  set; }

        [JsonProperty("processing_ratio", NullValueHandling = NullValueHandling.Ignore)]
        public string ProcessingRatio { get;  set; }

        [JsonProperty("processing_charge", NullValueHandling = NullValueHandling.Ignore)]
        public string ProcessingCharge { get;  set; }

        [JsonProperty("ip", NullValueHandling = NullValueHandling.Ignore)]
        public string Ip { get;  set; }

        [JsonProperty("currency", NullValueHandling = NullValueHandling.Ignore)]
        public string Currency { get;  set; }

        [JsonProperty("currency_merchant", NullValueHandling = NullValueHandling.Ignore)]
        public string CurrencyMerchant { get;  set; }

        /// <summary>
        /// The quoted keys here and on doc_recived must match the incoming JSON exactly as written.
        /// Changing them stops these properties binding.
        /// </summary>
        [JsonProperty("convertion_rate", NullValueHandling = NullValueHandling.Ignore)]
        public string ConvertionRate { get;  set; }

        /// <summary>
        /// opt_a through opt_d are four free-form text slots; this class gives them no meaning.
        /// </summary>
        [JsonProperty("opt_a", NullValueHandling = NullValueHandling.Ignore)]
        public string OptA { get;  set; }

        [JsonProperty("opt_b", NullValueHandling = NullValueHandling.Ignore)]
        public string OptB { get;  set; }

        [JsonProperty("opt_c", NullValueHandling = NullValueHandling.Ignore)]
        public string OptC { get;  set; }

        [JsonProperty("opt_d", NullValueHandling = NullValueHandling.Ignore)]
        public string OptD { get;  set; }

        /// <summary>
        /// verify_status, call_type, email_send, doc_recived and checkout_status are all text. None
        /// is converted to a bool or enum here.
        /// </summary>
        [JsonProperty("verify_status", NullValueHandling = NullValueHandling.Ignore)]
        public string VerifyStatus { get;  set; }

        [JsonProperty("call_type", NullValueHandling = NullValueHandling.Ignore)]
        public string CallType { get;  set; }

        [JsonProperty("email_send", NullValueHandling = NullValueHandling.Ignore)]
        public string EmailSend { get;  set; }

        [JsonProperty("doc_recived", NullValueHandling = NullValueHandling.Ignore)]
        public string DocRecived { get;  set; }

        [JsonProperty("checkout_status", NullValueHandling = NullValueHandling.Ignore)]
        public string CheckoutStatus { get; set; }

    }
}
