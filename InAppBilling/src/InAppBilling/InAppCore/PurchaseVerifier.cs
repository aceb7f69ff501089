namespace InAppBilling.InAppCore
{
    /// <summary>
    /// Keeps the payload of the accepted licence, which in-app billing asks for.
    /// </summary>
    public static class PurchaseVerifier
    {
        public static string LastPayload { get; internal set; }
    }
}
