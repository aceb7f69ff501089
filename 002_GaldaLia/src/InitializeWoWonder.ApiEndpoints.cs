namespace GaldaLia
{
    public partial class InitializeWoWonder
    {
        /// <summary>
        /// The licence core as the requests name it: Billing.
        /// </summary>
        internal static partial class ApiUtilities
        {
            internal static string BinaryD(string text) => Billing.BinaryD(text);

            internal static string BinaryD(int id) => Billing.BinaryD(id.ToString());

            internal static string GetSetting(string key) => Billing.GetSetting(key);

            internal static string GetToken(string key) => Billing.GetToken(key);
        }

        // Read by the requests: Address, Advertise, Album, Article, Auth
        internal static partial class ApiUtilities
        {
            internal static void C() => Current.AccessToken = null;
        }

        internal static class T
        {
            internal const string P = nameof(Requests.RequestsAsync);
        }

        // Read by the requests: Call, Comment, Event

        // Read by the requests: Funding, Games, Jobs, Nearby, Offers

        // Read by the requests: Global

        // Read by the requests: Group, GroupChat

        // Read by the requests: Market, Message, PageChat

        // Read by the requests: Movies, Page

        // Read by the requests: Payments, Posts, Story

        /// <summary>
        /// The API's endpoints: the site address of the accepted licence and the API path, ending so that the access token appended by the caller forms the query.
        /// </summary>
        public static class ApiEndpoints
        {
            // Address, Advertise, Album, Article, Auth
            public static string fe => WebsiteUrl + "/api/address?access_token=";
            public static string AdsApi => WebsiteUrl + "/api/ads?access_token=";
            public static string bf => WebsiteUrl + "/api/album?access_token=";
            public static string Albums => WebsiteUrl + "/api/albums?access_token=";
            public static string cq => WebsiteUrl + "/api/comments?access_token=";
            public static string v => WebsiteUrl + "/api/get-user-articles?access_token=";
            public static string cu => WebsiteUrl + "/api/get-articles?access_token=";
            public static string PostArticles => WebsiteUrl + "/api/post-articles?access_token=";
            public static string a => WebsiteUrl + "/api/";
            public static string bd => WebsiteUrl + "/api/delete-user?access_token=";
            public static string dj => WebsiteUrl + "/api/is-active-user";
            public static string AuthenticationWoWonderUrl => WebsiteUrl + "/api/auth";
            public static string CreateNewAccountWoWonderUrl => WebsiteUrl + "/api/create-account";

            // Call, Comment, Event

            // Funding, Games, Jobs, Nearby, Offers

            // Global

            // Group, GroupChat

            // Market, Message, PageChat

            // Movies, Page

            // Payments, Posts, Story
        }
    }
}
