// Stand-in for the results, products, parameters, purchases and listeners of Google Play Billing as the
// Android binding names them (Android.BillingClient.Api).
using System.Collections.Generic;

namespace Android.BillingClient.Api
{
    public class BillingResult
    {
        public BillingResult(BillingClient.BillingResponse responseCode)
        {
            ResponseCode = responseCode;
        }

        /// <summary>
        /// Only a response code is kept; the library's BillingResult also carries a debug message,
        /// which this ToString leaves out.
        /// </summary>
        public BillingClient.BillingResponse ResponseCode { get; }

        public override string ToString() => "Response Code: " + ResponseCode;
    }

    public class ProductDetails : Java.Lang.Object
    {
        internal ProductDetails(string productId, string productType)
        {
            ProductId = productId;
            ProductType = productType;
        }

        public string ProductId { get; }

        public string ProductType { get; }

        public IList<SubscriptionOfferDetails> GetSubscriptionOfferDetails()
        {
            // The offer list is invented: one offer whose token is the product id plus ":offer",
            // such as "gold:offer". The library returns the offers configured for the product,
            // with tokens issued by Google Play; for non-subscriptions both give null.
            return ProductType == "subs" ? new List<SubscriptionOfferDetails> { new SubscriptionOfferDetails { OfferToken = ProductId + ":offer" } } : null;
        }

        public class SubscriptionOfferDetails
        {
            public string OfferToken { get; internal set; }
        }
    }

    public class Purchase : Java.Lang.Object
    {
        /// <summary>
        /// A purchase here holds only its product and type, while the library's Purchase also
        /// carries a purchase token, order id, state and acknowledgement flag.
        /// </summary>
        internal Purchase(string productId, string productType)
        {
            Products = new List<string> { productId };
            ProductType = productType;
        }

        public IList<string> Products { get; }

        internal string ProductType { get; }
    }

    public class QueryProductDetailsParams
    {
        internal List<Product> Products;

        public static Builder NewBuilder() => new Builder();

        public class Builder
        {
            private readonly QueryProductDetailsParams Params = new QueryProductDetailsParams();

            public Builder SetProductList(List<Product> products)
            {
                Params.Products = products;
                return this;
            }

            public QueryProductDetailsParams Build() => Params;
        }

        public class Product
        {
            public string ProductId { get; private set; }

            public string ProductType { get; private set; }

            public static Builder NewBuilder() => new Builder();

            public class Builder
            {
                private readonly Product Product = new Product();

                public Builder SetProductId(string productId)
                {
                    Product.ProductId = productId;
                    return this;
                }

                public Builder SetProductType(string productType)
                {
                    Product.ProductType = productType;
                    return this;
                }

                public Product Build() => Product;
            }
        }
    }

    public class QueryPurchasesParams
    {
        internal string ProductType;

        public static Builder NewBuilder() => new Builder();

        public class Builder
        {
            private readonly QueryPurchasesParams Params = new QueryPurchasesParams();

            public Builder SetProductType(string productType)
            {
                Params.ProductType = productType;
                return this;
            }

            public QueryPurchasesParams Build() => Params;
        }
    }

    public class BillingFlowParams
    {
        internal IList<ProductDetailsParams> ProductDetailsParamsList;

        public static Builder NewBuilder() => new Builder();

        public class Builder
        {
            private readonly BillingFlowParams Params = new BillingFlowParams();

            public Builder SetProductDetailsParamsList(IList<ProductDetailsParams> list)
            {
                Params.ProductDetailsParamsList = list;
                return this;
            }

            public BillingFlowParams Build() => Params;
        }

        public class ProductDetailsParams
        {
            internal ProductDetails ProductDetails;
            internal string OfferToken;

            public static Builder NewBuilder() => new Builder();

            public class Builder
            {
                private readonly ProductDetailsParams Params = new ProductDetailsParams();

                public Builder SetProductDetails(ProductDetails productDetails)
                {
                    Params.ProductDetails = productDetails;
                    return this;
                }

                public Builder SetOfferToken(string offerToken)
                {
                    Params.OfferToken = offerToken;
                    return this;
                }

                public ProductDetailsParams Build() => Params;
            }
        }
    }

    public interface IBillingClientStateListener
    {
        void OnBillingServiceDisconnected();

        void OnBillingSetupFinished(BillingResult billingResult);
    }

    public interface IPurchasesUpdatedListener
    {
        void OnPurchasesUpdated(BillingResult billingResult, IList<Purchase> purchases);
    }

    public interface IProductDetailsResponseListener
    {
        void OnProductDetailsResponse(BillingResult billingResult, IList<ProductDetails> productDetails);
    }

    public interface IPurchasesResponseListener
    {
        void OnQueryPurchasesResponse(BillingResult billingResult, IList<Purchase> purchases);
    }
}
