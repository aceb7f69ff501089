/*
 * Tests the billing wrapper against a billing client that cancels every purchase unless told to
 * let the next one through. A recording listener keeps every error, the latest paid purchases and
 * the owned purchases it is given. Each test drives BillingSupport and then reads what reached the
 * listener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.BillingClient.Api;
using InAppBilling.Lib;
using Xunit;

namespace GaldaLia.Tests
{
    public class BillingTests
    {
        /// <summary>
        /// Records the three callbacks: errors accumulate in order, while Paid and Owned keep only
        /// the latest list.
        /// </summary>
        private sealed class Listener : IBillingPaymentListener
        {
            internal readonly List<string> Errors = new List<string>();
            internal IList<Purchase> Paid;
            internal IList<Purchase> Owned;

            public void OnPaymentSuccess(IList<Purchase> purchases) => Paid = purchases;

            public void OnPaymentError(string error) => Errors.Add(error);

            public void GetPurchase(IList<Purchase> purchases) => Owned = purchases;
        }

        /// <summary>
        /// Builds the product query list from (id, type) pairs in their given order; "inapp" and
        /// "subs" are the two types used.
        /// </summary>
        private static List<QueryProductDetailsParams.Product> Products(params (string Id, string Type)[] products)
        {
            return products.Select(p => QueryProductDetailsParams.Product.NewBuilder().SetProductId(p.Id).SetProductType(p.Type).Build()).ToList();
        }

        [Fact]
        public void BillingSupport_NeedsTheAcceptedLicence()
        {
            using var server = Gate.Open();
            var listener = new Listener();

            // A licence other than Gate.Payload makes the constructor throw ArgumentNullException,
            // whose parameter name carries "Not authorized".
            var refused = Assert.Throws<ArgumentNullException>(() => new BillingSupport(new Activity(), "other€*€licence", Products(("gold", "inapp")), listener));
            var billing = new BillingSupport(new Activity(), Gate.Payload, Products(("gold", "inapp"), ("vip", "subs")), listener);

            Assert.Equal("Not authorized", refused.ParamName);
            Assert.Equal(new[] { "gold", "vip" }, billing.ProductDetailsList.Select(p => p.ProductId));
        }

        [Fact]
        public void PurchaseNow_IsUnpaidUnlessTheTestLetsItThrough()
        {
            using var server = Gate.Open();
            var listener = new Listener();
            var billing = new BillingSupport(new Activity(), Gate.Payload, Products(("gold", "inapp"), ("vip", "subs")), listener);

            billing.PurchaseNow("gold");
            billing.PurchaseNow("vip");
            // Only the purchase right after this call is let through: the two earlier ones each
            // report a UserCancelled error, and the third records "vip" as paid.
            BillingClient.PassNextPurchase();
            billing.PurchaseNow("vip");

            Assert.Equal(2, listener.Errors.Count);
            Assert.All(listener.Errors, error => Assert.Contains("UserCancelled", error));
            Assert.Equal("vip", Assert.Single(listener.Paid).Products.Single());
        }

        [Fact]
        public void Purchases_ReachTheListenerAndMistakesGiveErrors()
        {
            using var server = Gate.Open();
            var listener = new Listener();
            var billing = new BillingSupport(new Activity(), Gate.Payload, Products(("vip", "subs")), listener);
            // The list is empty rather than null, so building BillingSupport has already handed
            // the listener an empty owned list.
            Assert.Empty(listener.Owned);
            BillingClient.PassNextPurchase();
            billing.PurchaseNow("vip");

            billing.GetSubscription();
            billing.PurchaseNow("unknown");
            new BillingSupport(new Activity(), Gate.Payload, Products(), listener).PurchaseNow("vip");

            Assert.Equal("vip", Assert.Single(listener.Owned).Products.Single());
            // An unknown product id and a wrapper built with no products both give "There is no
            // product"; the other error is logged before either of these.
            Assert.Equal(new[] { "Error Name sku type", "There is no product", "There is no product" }, listener.Errors);
        }
    }
}
