/*
 * Gives the server's base address and a set of fixed request name strings, and sends no request
 * itself. PostModeOrderApi reads ApiEndpoints.BaseUrl on every access, so it follows any later
 * change to that value.
 */
namespace GaldaLia
{
    internal static class ApiGetSet
    {
        public static string PostModeOrderApi => InitializeWoWonder.ApiEndpoints.BaseUrl;

        public const string GetKey = "function";
        public const string PostPageActions = "page_actions";
        public const string GetPageData = "get_page_data";
        public const string GetLikedPages = "get_liked_pages";
        public const string GetBoostedPages = "get_boosted_pages";
        public const string GetRecommendedPages = "get_recommended_pages";
        public const string GetPagesByCategory = "get_pages_by_category";
        public const string GetNotInPage = "get_not_in_page";
        public const string GetPages = "get_pages";
        public const string GetMyOffers = "get_my_offers";
    }
}
