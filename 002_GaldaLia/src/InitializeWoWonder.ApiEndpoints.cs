namespace GaldaLia
{
    public partial class InitializeWoWonder
    {
        /// <summary>
        /// The licence core as the requests name it: Billing.
        /// </summary>
        internal static class ApiUtilities
        {
            internal static string BinaryD(string text) => Billing.BinaryD(text);

            internal static string BinaryD(int id) => Billing.BinaryD(id.ToString());

            internal static string GetSetting(string key) => Billing.GetSetting(key);

            internal static string GetToken(string key) => Billing.GetToken(key);
        }

        // Read by the requests: Address, Advertise, Album, Article, Auth

        // Read by the requests: Call, Comment, Event

        // Read by the requests: Funding, Games, Jobs, Nearby, Offers
        internal const string xx = nameof(xx), xy = nameof(xy), xz = nameof(xz), yw = nameof(yw), yx = nameof(yx), yy = nameof(yy), yz = nameof(yz), yt = nameof(yt), yu = nameof(yu);

        internal const string Ja = nameof(Ja), Jb = nameof(Jb), Jc = nameof(Jc), Jd = nameof(Jd), JE = nameof(JE), JJ = nameof(JJ), Js = nameof(Js), Jz = nameof(Jz), Success = "200";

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

            // Call, Comment, Event

            // Funding, Games, Jobs, Nearby, Offers
            public static string FundingUrl => WebsiteUrl + "/api/funding?access_token=";

            public static string bt => WebsiteUrl + "/api/crowdfunding?access_token=";

            public static string WRequest => WebsiteUrl + "/api/request?access_token=";

            public static string cd => WebsiteUrl + "/api/games?access_token=";

            public static string BriteRio_Endpoints_List => WebsiteUrl + "/api/endpoints?access_token=";

            public static string RequestJobs => WebsiteUrl + "/api/jobs?access_token=";

            public static string JobsUrl => WebsiteUrl + "/api/job?access_token=";

            public static string ApiPageSend => WebsiteUrl + "/api/page-jobs?access_token=";

            public static string Api_V2_Url => WebsiteUrl + "/api/get-job-by-page?access_token=";

            public static string BusinessMapAsync => WebsiteUrl + "/api/nearby-business?access_token=";

            public static string BaseUrl => WebsiteUrl + "/api/nearby?access_token=";

            public static string FunctionUpdateGalleryPost => WebsiteUrl + "/api/update-offer?access_token=";

            public static string BaseUrl2 => WebsiteUrl + "/api/offers?access_token=";

            // Global

            // Group, GroupChat

            // Market, Message, PageChat

            // Movies, Page

            // Payments, Posts, Story
        }
    }
}
