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
        internal static string WoWonder_Connection_Error => Android.App.Application.Context.GetText(Resource.String.Lbl_Check_Your_Network_Connection);
        internal static string ErrorAccessToken404 => Android.App.Application.Context.GetText(Resource.String.Lbl_Error_AccessToken);
        internal static string ErrorNoInternet => Android.App.Application.Context.GetText(Resource.String.Lbl_No_Internet);
        internal static string ErrorApiKey => Android.App.Application.Context.GetText(Resource.String.Lbl_YouNeedAPIKey);
        internal static string Lang => AppSettings.Lang;
        internal static string StringForBinary(int id) => ApiUtilities.BinaryD(id);

        internal static class Constant
        {
            internal const string UserAgent = "GaldaLia";
        }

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

            // Global

            // Group, GroupChat
            public static string ad => WebsiteUrl + "/app_api.php?application=phone&type=create_group&access_token=";
            public static string CreateGroup => WebsiteUrl + "/app_api.php?application=phone&type=create_group&access_token=";
            public static string cm => WebsiteUrl + "/app_api.php?application=phone&type=delete_group&access_token=";
            public static string ChangeUserData => WebsiteUrl + "/app_api.php?application=phone&type=delete_group&access_token=";
            public static string w => WebsiteUrl + "/app_api.php?application=phone&type=get_group_data&access_token=";
            public static string aa => WebsiteUrl + "/app_api.php?application=phone&type=update_group_data&access_token=";
            public static string JoinGroupUrl => WebsiteUrl + "/app_api.php?application=phone&type=join_group&access_token=";
            public static string LeaveGroupUrl => WebsiteUrl + "/app_api.php?application=phone&type=leave_group&access_token=";
            public static string GroupSearchUrl => WebsiteUrl + "/app_api.php?application=phone&type=search_groups&access_token=";
            public static string GetGroupsByCategoryApi => WebsiteUrl + "/app_api.php?application=phone&type=get_groups_by_category&access_token=";
            public static string GetGroupMembersApi => WebsiteUrl + "/app_api.php?application=phone&type=get_group_members&access_token=";
            public static string cs => WebsiteUrl + "/app_api.php?application=phone&type=group_members&access_token=";
            public static string cj => WebsiteUrl + "/app_api.php?application=phone&type=group_admins&access_token=";
            public static string GetGroupJoinRequestsApi => WebsiteUrl + "/app_api.php?application=phone&type=group_join_requests&access_token=";
            public static string GetPendingGroupMembers => WebsiteUrl + "/app_api.php?application=phone&type=pending_group_members&access_token=";
            public static string AcceptOrRejectGroupJoinRequest => WebsiteUrl + "/app_api.php?application=phone&type=accept_reject_group_join_request&access_token=";
            public static string GroupCodeRequest => WebsiteUrl + "/app_api.php?application=phone&type=group_code_request&access_token=";
            public static string GroupChatUrl => WebsiteUrl + "/app_api.php?application=phone&type=group_chat&access_token=";
            public static string GroupChat => WebsiteUrl + "/app_api.php?application=phone&type=group_chat&access_token=";
            public static string bp => WebsiteUrl + "/app_api.php?application=phone&type=group_chat&access_token=";
            public static string bx => WebsiteUrl + "/app_api.php?application=phone&type=leave_group_chat&access_token=";
            public static string ApiPageSend => WebsiteUrl + "/app_api.php?application=phone&type=send_message&access_token=";

            // Market, Message, PageChat

            // Movies, Page

            // Payments, Posts, Story
        }
    }
}
