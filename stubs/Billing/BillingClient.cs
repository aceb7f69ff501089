// Stand-in for Google Play Billing's BillingClient as the Android binding names it (Android.BillingClient.Api).
// It connects at once, calls the listeners back as the service does, answers product queries from the
// products asked for, and answers every purchase unpaid (user cancelled). Only a test's own call
// (PassNextPurchase) lets one purchase through.
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;

namespace Android.BillingClient.Api
{
    public class BillingClient : Java.Lang.Object
    {
        public enum BillingResponse
        {
            Ok = 0,
            UserCancelled = 1
        }

        private static bool NextPurchasePasses;

        private readonly IPurchasesUpdatedListener PurchasesUpdatedListener;
        private readonly List<Purchase> Owned = new List<Purchase>();

        private BillingClient(IPurchasesUpdatedListener listener)
        {
            PurchasesUpdatedListener = listener;
        }

        public bool IsReady { get; private set; }

        /// <summary>
        /// For tests only: the next purchase is paid.
        /// </summary>
        internal static void PassNextPurchase()
        {
            NextPurchasePasses = true;
        }

        public static Builder NewBuilder(Context context)
        {
            return new Builder();
        }

        /// <summary>
        /// Becomes ready at once, with the setup callback run before this returns; Google Play
        /// Billing binds to the Play service and calls back later.
        /// </summary>
        public void StartConnection(IBillingClientStateListener listener)
        {
            IsReady = true;
            listener.OnBillingSetupFinished(new BillingResult(BillingResponse.Ok));
        }

        /// <summary>
        /// Every product asked for comes back as found, whatever its ID; the real client answers
        /// only with products Google Play knows.
        /// </summary>
        public void QueryProductDetailsAsync(QueryProductDetailsParams queryParams, IProductDetailsResponseListener listener)
        {
            var details = queryParams.Products.Select(product => new ProductDetails(product.ProductId, product.ProductType)).ToList();
            listener.OnProductDetailsResponse(new BillingResult(BillingResponse.Ok), details);
        }

        public void QueryPurchasesAsync(QueryPurchasesParams queryParams, IPurchasesResponseListener listener)
        {
            listener.OnQueryPurchasesResponse(new BillingResult(BillingResponse.Ok), Owned.Where(purchase => purchase.ProductType == queryParams.ProductType).ToList());
        }

        public BillingResult LaunchBillingFlow(Activity activity, BillingFlowParams flowParams)
        {
            if (!NextPurchasePasses)
            {
                PurchasesUpdatedListener.OnPurchasesUpdated(new BillingResult(BillingResponse.UserCancelled), null);
                return new BillingResult(BillingResponse.Ok);
            }

            NextPurchasePasses = false;
            var details = flowParams.ProductDetailsParamsList[0].ProductDetails;
            var purchase = new Purchase(details.ProductId, details.ProductType);
            Owned.Add(purchase);
            PurchasesUpdatedListener.OnPurchasesUpdated(new BillingResult(BillingResponse.Ok), new List<Purchase> { purchase });
            return new BillingResult(BillingResponse.Ok);
        }

        public class Builder
        {
            private IPurchasesUpdatedListener Listener;

            public Builder EnablePendingPurchases()
            {
                return this;
            }

            public Builder SetListener(IPurchasesUpdatedListener listener)
            {
                Listener = listener;
                return this;
            }

            public BillingClient Build()
            {
                return new BillingClient(Listener);
            }
        }
    }
}
