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
        internal static class ClientId
        {
            internal static string UserId => ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey);
        }

        internal static class ExceptionText
        {
            internal static string TokenValidationText => Android.App.Application.Context.GetText(Resource.String.Lbl_Error_AccessToken);

            internal static string TokenValidationTextEmpty => Android.App.Application.Context.GetText(Resource.String.Lbl_YouNeedAPIKey);
        }

        internal static class Methods
        {
            internal static class AppInterface
            {
                internal static string GetUserAgent() => typeof(InitializeWoWonder).Assembly.GetName().Name + "/" + typeof(InitializeWoWonder).Assembly.GetName().Version;
            }
        }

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

            // Global

            // Group, GroupChat

            // Market, Message, PageChat
            public static string Api_V2_Url => WebsiteUrl + "/api/v2/?access_token=";
            public static string Link_Api => WebsiteUrl + "/api/market?access_token=";
            public static string CreateProduct => WebsiteUrl + "/api/create-product?access_token=";
            public static string EditProduct => WebsiteUrl + "/api/edit-product?access_token=";
            public static string MarketCheckout => WebsiteUrl + "/api/checkout?access_token=";
            public static string ReactMessage => WebsiteUrl + "/api/react-message?access_token=";
            public static string PinMessage => WebsiteUrl + "/api/pin-message?access_token=";
            public static string GetPinMessage => WebsiteUrl + "/api/get-pin-message?access_token=";
            public static string FavoriteMessage => WebsiteUrl + "/api/fav-message?access_token=";
            public static string GetFavoriteMessage => WebsiteUrl + "/api/get-fav-message?access_token=";
            public static string ForwardMessage => WebsiteUrl + "/api/forward-message?access_token=";
            public static string ListeningMessage => WebsiteUrl + "/api/listening-message?access_token=";
            public static string di => WebsiteUrl + "/api/send-message?access_token=";
            public static string es => WebsiteUrl + "/api/delete-messages?access_token=";
            public static string eu => WebsiteUrl + "/api/delete-message-for-me?access_token=";
            public static string el => WebsiteUrl + "/api/get-archived-chats?access_token=";
            public static string cv => WebsiteUrl + "/api/get-chats?access_token=";
            public static string LoadMessages => WebsiteUrl + "/api/load-messages?access_token=";
            public static string CheckForNewMessages => WebsiteUrl + "/api/check-for-new-messages?access_token=";
            public static string LoadMoreMessages => WebsiteUrl + "/api/load-more-messages?access_token=";
            public static string LoadChats => WebsiteUrl + "/api/load-chats?access_token=";
            public static string DeleteMessageEndpoint => WebsiteUrl + "/api/delete-message?access_token=";
            public static string PostMessageWithFieldsEndpoint => WebsiteUrl + "/api/post-message-with-fields?access_token=";
            public static string PostMessageBasicEndpoint => WebsiteUrl + "/api/post-message?access_token=";
            public static string SendMessageMultiMediaFilesV2 => WebsiteUrl + "/api/v2/send-message?access_token=";
            public static string SendMessageSeenV2 => WebsiteUrl + "/api/v2/seen-message?access_token=";

            // Movies, Page

            // Payments, Posts, Story
        }
    }
}
