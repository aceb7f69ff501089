namespace GaldaLia
{
    /// <summary>
    /// Helpers of the requests.
    /// </summary>
    internal static class WoWonderTools
    {
        /// <summary>
        /// The address of a messages endpoint of the accepted licence's site.
        /// </summary>
        internal static string GetEndPointMessages(string endpoint) => InitializeWoWonder.WebsiteUrl + "/api/messages/" + endpoint;
    }
}
