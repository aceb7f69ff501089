/*
 * Wraps the Play Billing client for one Activity. The constructor checks the licence key, builds
 * the client with this object as its listener and starts the connection. A successful setup
 * triggers a product-details query. The reply is stored in ProductDetailsList and then triggers a
 * query of owned subscriptions, whose result goes to the listener's GetPurchase. PurchaseNow
 * depends on that stored list, so it only works once this chain has finished, and purchase results
 * come back through OnPurchasesUpdated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.BillingClient.Api;
using Android.Runtime;
using Java.Lang;
using SkuDetails = Android.BillingClient.Api.ProductDetails;

namespace InAppBilling.Lib;

/// <summary>
/// Authentication class
/// Payment class 
/// </summary>
public class BillingSupport : Java.Lang.Object, Android.BillingClient.Api.IPurchasesUpdatedListener,
    Android.BillingClient.Api.IBillingClientStateListener, Android.BillingClient.Api.IProductDetailsResponseListener,
    Android.BillingClient.Api.IPurchasesResponseListener
{
    /// <summary>
    /// Needed both to build the client and to host the purchase screen in LaunchBillingFlow.
    /// </summary>
    private Activity Activity;

    /// <summary>
    /// Null until the first successful product-details reply, which replaces it wholesale;
    /// PurchaseNow and GetSubscription both read it.
    /// </summary>
    public IList<SkuDetails> ProductDetailsList;
    private BillingClient BillingClient;
    private List<QueryProductDetailsParams.Product> ProductList;
    /// <summary>
    /// May be null; every call on it goes through ?., so without a listener results are simply
    /// dropped.
    /// </summary>
    private IBillingPaymentListener Listener;

    /// <summary>
    /// Authentication class
    /// </summary>
    /// <param name="context"></param>
    /// <param name="licenseKey">The library licence key</param>
    public BillingSupport(Activity context, string licenseKey, List<QueryProductDetailsParams.Product> listProductSku, IBillingPaymentListener listener)
    {
        // All three conditions must hold: the key is non-empty, contains "€*€" and equals
        // InAppCore.PurchaseVerifier.LastPayload exactly; otherwise construction stops before any
        // billing work.
        if (string.IsNullOrEmpty(licenseKey) || !licenseKey.Contains("€*€") || licenseKey != InAppCore.PurchaseVerifier.LastPayload)
        {
            throw new System.ArgumentNullException("Not authorized");
        }

        try
        {
            Activity = context ?? throw new System.ArgumentNullException("context");
            Listener = listener;
            ProductList = listProductSku;

            // This object receives purchase updates, and pending purchases are enabled on the
            // builder before Build.
            BillingClient = BillingClient.NewBuilder(Activity).EnablePendingPurchases()
                .SetListener(this)
                .Build();
            // Asynchronous: the outcome arrives in OnBillingSetupFinished or
            // OnBillingServiceDisconnected, so nothing is queried here yet.
            BillingClient.StartConnection(this);
        }
        catch (System.Exception ex)
        {
            System.Console.WriteLine(ex);
        }
    }

    private void LoadPurchases()
    {
        try
        {
            // When the client is gone after Destroy or not connected, the call does nothing.
            if (BillingClient != null && BillingClient.IsReady)
            {
                var queryProduce = QueryProductDetailsParams.NewBuilder()
                    .SetProductList(ProductList)
                    .Build();
                BillingClient.QueryProductDetailsAsync(queryProduce, this);
            }
        }
        catch (System.Exception ex)
        {
            System.Console.WriteLine(ex);
        }
    }

    /// <summary>
    /// Purchase item by type
    /// </summary>
    /// <param name="type"></param>
    public void PurchaseNow(string type)
    {
        try
        {
            // If product details have not loaded yet, the purchase is refused with an error
            // instead of being attempted.
            if (ProductDetailsList == null || ProductDetailsList.Count == 0)
            {
                Listener?.OnPaymentError("There is no product");
                return;
            }

            // Matches the argument against ProductId; with duplicate ids the first one wins, and
            // no match reports an error below.
            var skuDetails = ProductDetailsList.FirstOrDefault(a => a.ProductId == type);
            if (skuDetails != null)
            {
                // Only the exact string "inapp" takes the one-time path; any other product type is
                // handled as a subscription.
                if (skuDetails.ProductType == "inapp")
                {
                    var productDetailsParamsList = new List<BillingFlowParams.ProductDetailsParams>()
                    {
                        BillingFlowParams.ProductDetailsParams.NewBuilder().SetProductDetails(skuDetails).Build()
                    };
                    var billingFlowParams = BillingFlowParams.NewBuilder()
                        .SetProductDetailsParamsList(productDetailsParamsList).Build();
                    BillingClient.LaunchBillingFlow(Activity, billingFlowParams);
                }
                else
                {
                    // Uses the first subscription offer's token; an empty offer list throws here,
                    // and the catch below only logs it.
                    var offerToken = skuDetails.GetSubscriptionOfferDetails()[0].OfferToken;
                    var productDetailsParamsList = BillingFlowParams.ProductDetailsParams.NewBuilder()
                        .SetProductDetails(skuDetails)
                        .SetOfferToken(offerToken)
                        .Build();

                    var productDetailsParamsList2 = new List<BillingFlowParams.ProductDetailsParams>()
                    {
                        productDetailsParamsList
                    };

                    var billingFlowParams = BillingFlowParams
                        .NewBuilder()
                        .SetProductDetailsParamsList(productDetailsParamsList2).Build();

                    BillingClient.LaunchBillingFlow(Activity, billingFlowParams);
                }
            }
            else
            {
                Listener?.OnPaymentError("Error Name sku type");
            }
        }
        catch (System.Exception ex)
        {
            Console.WriteLine(ex);
        }
    }

#pragma warning disable
    /// <summary>
    /// Only logs; nothing here starts the connection again.
    /// </summary>
    public void OnBillingServiceDisconnected()
    {
        try
        {
            System.Console.WriteLine(@"BILLING | onBillingServiceDisconnected | DISCONNECTED");
        }
        catch (System.Exception ex)
        {
            System.Console.WriteLine(ex);
        }
    }

    public void OnBillingSetupFinished(BillingResult p0)
    {
        try
        {
            // Only a successful setup continues the chain to LoadPurchases; any other code is just
            // logged.
            if (p0.ResponseCode == BillingClient.BillingResponse.Ok)
            {
                System.Console.WriteLine(@"BILLING | startConnection | RESULT OK");
                LoadPurchases();
            }
            else
            {
                System.Console.WriteLine(@"BILLING | startConnection | RESULT: $billingResponseCode");
            }
        }
        catch (System.Exception ex)
        {
            System.Console.WriteLine(ex);
        }
    }

    public void OnPurchasesUpdated(BillingResult p0, IList<Purchase> p1)
    {
        try
        {
            if (p0.ResponseCode == BillingClient.BillingResponse.Ok)
            {
                System.Console.WriteLine(@"BILLING | Purchased | RESULT OK");
                Listener?.OnPaymentSuccess(p1);
            }
            else
            {
                System.Console.WriteLine(@"BILLING | Purchased | RESULT: $billingResponseCode");
                // The error text is the BillingResult's string form, so a user cancellation
                // reaches OnPaymentError as well as real failures.
                Listener?.OnPaymentError(p0.ToString());
            }
        }
        catch (System.Exception ex)
        {
            System.Console.WriteLine(ex);
        }
    }

    public void OnProductDetailsResponse(BillingResult p0, IList<SkuDetails> skuDetails)
    {
        try
        {
            if (p0.ResponseCode == BillingClient.BillingResponse.Ok)
            {
                System.Console.WriteLine(@"querySkuDetailsAsync, responseCode: $responseCode");
                // Replaces the stored list, then chains into the owned-subscriptions query.
                ProductDetailsList = skuDetails;
                GetSubscription();
            }
            else
            {
                System.Console.WriteLine(@"Can't querySkuDetailsAsync, responseCode: $responseCode");
            }
        }
        catch (System.Exception ex)
        {
            System.Console.WriteLine(ex);
        }
    }

    /// <summary>
    /// Only logs the outcome; a null token counts as failure even with an Ok code.
    /// </summary>
    public void OnConsumeResponse(BillingResult p0, string p1)
    {
        try
        {
            if (p0.ResponseCode == BillingClient.BillingResponse.Ok && p1 != null)
            {
                System.Console.WriteLine(@"onPurchases Updated consumeAsync, purchases token removed: $purchaseToken");
            }
            else
            {
                System.Console.WriteLine(@"onPurchases some troubles happened: $responseCode");
            }
        }
        catch (System.Exception ex)
        {
            System.Console.WriteLine(ex);
        }
    }

    public void OnQueryPurchasesResponse(BillingResult p0, IList<Purchase> p1)
    {
        try
        {
            // Forwards the list without checking p0, so a failed query still reaches GetPurchase.
            Listener?.GetPurchase(p1);
        }
        catch (System.Exception ex)
        {
            System.Console.WriteLine(ex);
        }
    }

    #pragma warning restore
    /// <summary>
    /// Drops the references so later calls find a null client; ProductDetailsList is left in place.
    /// </summary>
    public void Destroy()
    {
        try
        {
            Activity = null;
            Listener = null;
            ProductList = null;
            BillingClient = null;
        }
        catch (System.Exception ex)
        {
            System.Console.WriteLine(ex);
        }
    }

    public void GetSubscription()
    {
        try
        {
            // Reached after product details are stored; an empty reply ends here with an error
            // instead of a query.
            if (ProductDetailsList == null || ProductDetailsList.Count == 0)
            {
                Listener?.OnPaymentError("There is no product");
                return;
            }

            // Asks only for owned subscriptions ("subs"), not one-time purchases; the reply comes
            // back in OnQueryPurchasesResponse.
            var queryPurchasesParams = QueryPurchasesParams.NewBuilder()
                .SetProductType("subs")
                .Build();
            BillingClient.QueryPurchasesAsync(queryPurchasesParams, this);
        }
        catch (System.Exception ex)
        {
            System.Console.WriteLine(ex);
        }
    }
}
