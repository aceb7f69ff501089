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

        // Read by the requests: Global

        // Read by the requests: Group, GroupChat

        // Read by the requests: Market, Message, PageChat

        // Read by the requests: Movies, Page

        // Read by the requests: Payments, Posts, Story
        internal static string Back => Android.App.Application.Context.GetText(Resource.String.Lbl_SomeThingWentWrong);

        internal static string Key => Android.App.Application.Context.GetText(Resource.String.Lbl_YouNeedAPIKey);

        internal static string GetWalletSystemStatus => Android.App.Application.Context.GetText(Resource.String.Lbl_CantSendRequests);

        internal static string ErrorAccessToken => Android.App.Application.Context.GetText(Resource.String.Lbl_Error_AccessToken);

        internal const string type = "type";

        internal const string typePurchased = "purchased";

        internal const string typePayments = "payments";

        internal const string get = "get";

        internal static string PostUrl => WebsiteUrl;

        internal const string GetFundingsApi = "/app_api.php?application=phone&type=funding_pay&access_token=";

        public static string CashFreeLiveUrl => ApiEndpoints.ProductionUrl;

        public static string CashFreeSandboxUrl => ApiEndpoints.SandboxUrl;

        public static string CashFreeLiveUrlV2 => ApiEndpoints.ProductionUrl;

        public static string CashFreeSandboxUrlV2 => ApiEndpoints.SandboxUrl;

        internal const string GetAPI_BankTransfer_CashFree = "api/v1/order/info/status";

        public static string GetAPI_Wallet_CashFree => ApiEndpoints.ProductionUrl + GetAPI_BankTransfer_CashFree;

        /// <summary>
        /// The API's endpoints: the site address of the accepted licence and the API path, ending so that the access token appended by the caller forms the query.
        /// </summary>
        public static class ApiEndpoints
        {
            // Address, Advertise, Album, Article, Auth

            // Call, Comment, Event

            // Funding, Games, Jobs, Nearby, Offers

            // Global

            // Group, GroupChat

            // Market, Message, PageChat

            // Movies, Page

            // Payments, Posts, Story
            public static string fc => WebsiteUrl + "/app_api.php?application=phone&type=payment&access_token=";

            public static string SecurionOrderUrl => WebsiteUrl + "/app_api.php?application=phone&type=securionpay&access_token=";

            public static string PaymentRequestUrl => WebsiteUrl + "/app_api.php?application=phone&type=payment_request&access_token=";

            public static string PaymentWalletApi => WebsiteUrl + "/app_api.php?application=phone&type=wallet&access_token=";

            public static string PaymentAuthorizeApi => WebsiteUrl + "/app_api.php?application=phone&type=authorize&access_token=";

            public static string PaymentCoinbaseApi => WebsiteUrl + "/app_api.php?application=phone&type=coinpayments&access_token=";

            public static string OrderUrl => WebsiteUrl + "/app_api.php?application=phone&type=order&access_token=";

            public static string PaymentApiUrl => WebsiteUrl + "/app_api.php?application=phone&type=create_order&access_token=";

            public static string ApiBaseUrl => WebsiteUrl + "/app_api.php?application=phone&type=payments&access_token=";

            public static string FollowG => WebsiteUrl + "/app_api.php?application=phone&type=purchased&access_token=";

            public static string PaymentOneUrl => WebsiteUrl + "/app_api.php?application=phone&type=initialize_payment&access_token=";

            public static string PaymentTwoUrl => WebsiteUrl + "/app_api.php?application=phone&type=subscribe&access_token=";

            public static string API_Set_Stripe_Payment => WebsiteUrl + "/app_api.php?application=phone&type=stripe_payment&access_token=";

            public static string PostActionsUrl => WebsiteUrl + "/app_api.php?application=phone&type=post_actions&access_token=";

            public static string GetPostDataUrl => WebsiteUrl + "/app_api.php?application=phone&type=get_post_data&access_token=";

            public static string GetPostData => WebsiteUrl + "/app_api.php?application=phone&type=get_post_data&access_token=";

            public static string GlobalPostsUrl => WebsiteUrl + "/app_api.php?application=phone&type=posts&access_token=";

            public static string PopularPostsUrl => WebsiteUrl + "/app_api.php?application=phone&type=popular_posts&access_token=";

            public static string BoostedPostsUrl => WebsiteUrl + "/app_api.php?application=phone&type=boosted_posts&access_token=";

            public static string LivePostsUrl => WebsiteUrl + "/app_api.php?application=phone&type=live_posts&access_token=";

            public static string PostReactionsUrl => WebsiteUrl + "/app_api.php?application=phone&type=post_reactions&access_token=";

            public static string VotePollUrl => WebsiteUrl + "/app_api.php?application=phone&type=vote_poll&access_token=";

            public static string MemoriesUrl => WebsiteUrl + "/app_api.php?application=phone&type=memories&access_token=";

            public static string PostsUrl => WebsiteUrl + "/app_api.php?application=phone&type=new_post&access_token=";

            public static string PolePostUrl => WebsiteUrl + "/app_api.php?application=phone&type=add_poll&access_token=";

            public static string WatchAdsUrl => WebsiteUrl + "/app_api.php?application=phone&type=watch_ads&access_token=";

            public static string dm => WebsiteUrl + "/app_api.php?application=phone&type=comments_live&access_token=";

            public static string cz => WebsiteUrl + "/app_api.php?application=phone&type=gif_categories&access_token=";

            public static string bh => WebsiteUrl + "/app_api.php?application=phone&type=create_post&access_token=";

            public static string ex => WebsiteUrl + "/app_api.php?application=phone&type=delete_post&access_token=";

            public static string PostActions => WebsiteUrl + "/app_api.php?application=phone&type=post_actions&access_token=";

            public static string SetPinPost => WebsiteUrl + "/app_api.php?application=phone&type=pin_post&access_token=";

            public static string LikePosts => WebsiteUrl + "/app_api.php?application=phone&type=post_action&access_token=";

            public static string df => WebsiteUrl + "/app_api.php?application=phone&type=send_post_data&access_token=";

            public static string SearchPostsUrl => WebsiteUrl + "/app_api.php?application=phone&type=search_posts&access_token=";

            public static string CreateLiveUrl => WebsiteUrl + "/app_api.php?application=phone&type=create_live&access_token=";

            public static string DeleteLiveUrl => WebsiteUrl + "/app_api.php?application=phone&type=delete_live&access_token=";

            public static string LiveThumbnailUrl => WebsiteUrl + "/app_api.php?application=phone&type=live_thumbnail&access_token=";

            public static string LiveCommentsUrl => WebsiteUrl + "/app_api.php?application=phone&type=live_comments&access_token=";

            public static string HidePostUrl => WebsiteUrl + "/app_api.php?application=phone&type=hide_post&access_token=";

            public static string StoryPost => WebsiteUrl + "/app_api.php?application=phone&type=create_story&access_token=";

            public static string DeleteStory => WebsiteUrl + "/app_api.php?application=phone&type=delete_story&access_token=";

            public static string UserStoriesPost => WebsiteUrl + "/app_api.php?application=phone&type=user_stories&access_token=";

            public static string StoryByIdPost => WebsiteUrl + "/app_api.php?application=phone&type=get_story_by_id&access_token=";

            public static string StoryViewsPost => WebsiteUrl + "/app_api.php?application=phone&type=story_views&access_token=";

            public static string ReactStoryPost => WebsiteUrl + "/app_api.php?application=phone&type=react_story&access_token=";

            public static string GetStoryById => WebsiteUrl + "/app_api.php?application=phone&type=get_story_by_id&access_token=";

            public static string CreateStoryView => WebsiteUrl + "/app_api.php?application=phone&type=create_story_view&access_token=";

            public static string UserStories => WebsiteUrl + "/app_api.php?application=phone&type=user_stories&access_token=";

            public static string DeleteUserStory => WebsiteUrl + "/app_api.php?application=phone&type=delete_user_story&access_token=";

            public static string AddPinPost => SetPinPost;

            internal static string ErrorNetwork => Android.App.Application.Context.GetText(Resource.String.Lbl_No_Internet);

            internal static string ErrorList => Android.App.Application.Context.GetText(Resource.String.Lbl_Please_login_try_again);

            public static string SandboxUrl { get; set; } = "https://sandbox.cashfree.com/pg/";

            public static string ProductionUrl { get; set; } = "https://api.cashfree.com/pg/";

            public static string API_Stripe_Secret_Key { get; set; } = "https://api.stripe.com/v1/payment_intents";
        }
    }
}
