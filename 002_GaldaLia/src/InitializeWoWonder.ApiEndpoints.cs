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
        internal static string InternetIsDisconnectedString => Android.App.Application.Context.GetText(Resource.String.InternetIsDisconnected);

        internal static string NotConnectedString => Android.App.Application.Context.GetText(Resource.String.Lbl_No_Internet_Connection);

        internal static string GetAccessToken() => "access_token";

        internal static class WowFiles
        {
            internal static string PostDataDefaultThrow => Android.App.Application.Context.GetText(Resource.String.Lbl_YouNeedAPIKey);
        }

        // Read by the requests: Payments, Posts, Story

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
            public static string BaseUrl => WebsiteUrl + "/app_api.php?application=phone&access_token=";
            public static string GetMoviesV2 => WebsiteUrl + "/app_api.php?application=phone&type=get_movies&access_token=";
            public static string get_movie_commentsV2 => WebsiteUrl + "/app_api.php?application=phone&type=get_movie_comments&access_token=";
            public static string get_movie_repliesV2 => WebsiteUrl + "/app_api.php?application=phone&type=get_movie_replies&access_token=";
            public static string create_movie_commentsV2 => WebsiteUrl + "/app_api.php?application=phone&type=create_movie_comments&access_token=";
            public static string create_movie_repliesV2 => WebsiteUrl + "/app_api.php?application=phone&type=create_movie_replies&access_token=";
            public static string manage_movie_commentV2 => WebsiteUrl + "/app_api.php?application=phone&type=manage_movie_comment&access_token=";
            public static string GetPostMovies => WebsiteUrl + "/app_api.php?application=phone&type=get_post_movies&access_token=";
            public static string ds => WebsiteUrl + "/app_api.php?application=phone&type=my_pages&access_token=";
            public static string x => WebsiteUrl + "/app_api.php?application=phone&type=get_page_data&access_token=";
            public static string ck => WebsiteUrl + "/app_api.php?application=phone&type=get_page_members&access_token=";
            public static string PageRatingsGet => WebsiteUrl + "/app_api.php?application=phone&type=get_page_ratings&access_token=";
            public static string PagesInvite => WebsiteUrl + "/app_api.php?application=phone&type=page_invite_list&access_token=";
            public static string PagesInviteSearch => WebsiteUrl + "/app_api.php?application=phone&type=page_invite_list&access_token=";
            public static string GetMyPages => WebsiteUrl + "/app_api.php?application=phone&type=get_my_pages&access_token=";
            public static string GetInvites => WebsiteUrl + "/app_api.php?application=phone&type=get_invites&access_token=";
            public static string ExecuteRequest => WebsiteUrl + "/app_api.php?application=phone&type=execute_request&access_token=";
            public static string InvitePages => WebsiteUrl + "/app_api.php?application=phone&type=invite_pages&access_token=";
            public static string DeletePage => WebsiteUrl + "/app_api.php?application=phone&type=delete_page&access_token=";
            public static string PostPages => WebsiteUrl + "/app_api.php?application=phone&type=create_page&access_token=";
            public static string LikePage => WebsiteUrl + "/app_api.php?application=phone&type=like_page&access_token=";
            public static string by => WebsiteUrl + "/app_api.php?application=phone&type=rate_page&access_token=";
            public static string dz => WebsiteUrl + "/app_api.php?application=phone&type=report_page&access_token=";
            public static string ab => WebsiteUrl + "/app_api.php?application=phone&type=update_page_data&access_token=";
            public static string cl => WebsiteUrl + "/app_api.php?application=phone&type=create_page_rating&access_token=";
            public static string cp => WebsiteUrl + "/app_api.php?application=phone&type=get_page_rating&access_token=";

            // Payments, Posts, Story
        }
    }
}
