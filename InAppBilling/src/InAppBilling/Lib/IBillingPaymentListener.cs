using System.Collections.Generic;
using Android.BillingClient.Api;

namespace InAppBilling.Lib;

/// <summary>
/// What the calling app hears from in-app billing.
/// </summary>
public interface IBillingPaymentListener
{
    void OnPaymentSuccess(IList<Purchase> purchases);

    void OnPaymentError(string error);

    void GetPurchase(IList<Purchase> purchases);
}
