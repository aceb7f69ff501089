/*
 * Maps one purchase row: the buyer, the product owner, the embedded product data and the price
 * figures. Every scalar is nullable, so a missing key reads as null rather than zero. The file has
 * no using directive for Newtonsoft.Json, so each attribute names the library in full.
 */
using System;

namespace GaldaLia.Classes.Product
{
    public class PurchasedProductDataObject
    {
        private long? id;
        private long? userId;
        private string orderHashId;
        private long? ownerId;
        private ProductDataObject data;
        private double? finalPrice;
        private double? commission;
        private double? price;
        private DateTimeOffset? timestamp;
        private long? time;
        private string type;
        private string date;
        private Uri url;

        [Newtonsoft.Json.JsonProperty("id", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? Id { get => id; set => id = value; }

        [Newtonsoft.Json.JsonProperty("user_id", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? UserId { get => userId; set => userId = value; }

        [Newtonsoft.Json.JsonProperty("order_hash_id", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string OrderHashId { get => orderHashId; set => orderHashId = value; }

        [Newtonsoft.Json.JsonProperty("owner_id", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? OwnerId { get => ownerId; set => ownerId = value; }

        /// <summary>
        /// Nested object: Newtonsoft builds a ProductDataObject from the data key and leaves this
        /// null when the key is absent or null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("data", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public ProductDataObject Data { get => data; set => data = value; }

        /// <summary>
        /// The three amounts are stored as received. Nothing in this class links final_price,
        /// commission and price arithmetically.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("final_price", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double? FinalPrice { get => finalPrice; set => finalPrice = value; }

        [Newtonsoft.Json.JsonProperty("commission", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double? Commission { get => commission; set => commission = value; }

        [Newtonsoft.Json.JsonProperty("price", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double? Price { get => price; set => price = value; }

        /// <summary>
        /// Newtonsoft parses the timestamp value into a DateTimeOffset. Time keeps a separate
        /// numeric field and Date a text field, and none is derived from another here.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("timestamp", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public DateTimeOffset? Timestamp { get => timestamp; set => timestamp = value; }

        [Newtonsoft.Json.JsonProperty("time", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long? Time { get => time; set => time = value; }

        [Newtonsoft.Json.JsonProperty("type", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Type { get => type; set => type = value; }

        [Newtonsoft.Json.JsonProperty("date", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Date { get => date; set => date = value; }

        /// <summary>
        /// Bound from a JSON string into a Uri object rather than kept as text, unlike the string
        /// fields above.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("url", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public Uri Url { get => url; set => url = value; }
    }
}
