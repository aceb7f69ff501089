/*
 * Shapes an order body: order_id, amount, currency and note as strings, with customer_details and
 * order_meta as nested objects. Null members, nested ones included, are dropped on serialization,
 * so an unset OrderMeta sends no meta block at all. OrderAmount is text, so the caller formats the
 * number.
 */
using Newtonsoft.Json;

namespace GaldaLia.Classes.Payments
{
    public class InitOrderCashFreeObject
    {
        [JsonProperty("order_id", NullValueHandling = NullValueHandling.Ignore)]
        public string OrderId { get; set; }

        [JsonProperty("order_amount", NullValueHandling = NullValueHandling.Ignore)]
        public string OrderAmount { get; set; }

        [JsonProperty("order_currency", NullValueHandling = NullValueHandling.Ignore)]
        public string OrderCurrency { get; set; }

        [JsonProperty("customer_details", NullValueHandling = NullValueHandling.Ignore)]
        public CustomerDetailsObject CustomerDetails { get; set; }

        [JsonProperty("order_meta", NullValueHandling = NullValueHandling.Ignore)]
        public CashFreeMetaObject OrderMeta { get; set; }

        [JsonProperty("order_note", NullValueHandling = NullValueHandling.Ignore)]
        public string OrderNote { get; set; }
    }
}
