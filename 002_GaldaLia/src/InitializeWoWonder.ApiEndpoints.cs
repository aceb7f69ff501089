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
        internal const int Success = 200;

        /// <summary>
        /// The requests' own strings under their short names. They stay hidden: each hands back its own name, undecoded.
        /// </summary>
        internal const string xx = nameof(xx), xy = nameof(xy), yx = nameof(yx), yy = nameof(yy), Js = nameof(Js), aB = nameof(aB), bO = nameof(bO), bq = nameof(bq), de = nameof(de), ev = nameof(ev), ByRef = nameof(ByRef),
            BC = nameof(BC), BD = nameof(BD), BE = nameof(BE), BF = nameof(BF), BG = nameof(BG), BH = nameof(BH), BI = nameof(BI), BJ = nameof(BJ), BK = nameof(BK), BL = nameof(BL), BM = nameof(BM), BN = nameof(BN), BO = nameof(BO), BT = nameof(BT), BV = nameof(BV), BW = nameof(BW), BX = nameof(BX), BY = nameof(BY), BZ = nameof(BZ),
            Ca = nameof(Ca), Cb = nameof(Cb), Cc = nameof(Cc), Cd = nameof(Cd), Ce = nameof(Ce), Cf = nameof(Cf), Cg = nameof(Cg), Ch = nameof(Ch), Ci = nameof(Ci), Cj = nameof(Cj), Ck = nameof(Ck), Cl = nameof(Cl), Cm = nameof(Cm), Cn = nameof(Cn), Co = nameof(Co), Cp = nameof(Cp), Cq = nameof(Cq), Cr = nameof(Cr), Cs = nameof(Cs), Ct = nameof(Ct), Cu = nameof(Cu), Cv = nameof(Cv), Cw = nameof(Cw), Cx = nameof(Cx), Cy = nameof(Cy), Cz = nameof(Cz),
            Da = nameof(Da), Db = nameof(Db), Dc = nameof(Dc), Dd = nameof(Dd), DF = nameof(DF), Df = nameof(Df), Dg = nameof(Dg), Dh = nameof(Dh);

        internal static class ErrorMesseges
        {
            internal static string NoInternetMessage => Android.App.Application.Context.GetText(Resource.String.Lbl_No_Internet_Connection);

            internal static string EmptyAccessTokenMessage => Android.App.Application.Context.GetText(Resource.String.Lbl_Error_AccessToken);
        }

        internal static class ErrorMessages
        {
            internal static string DError_Data => Android.App.Application.Context.GetText(Resource.String.Lbl_Error);

            internal static string DAccess_token => Android.App.Application.Context.GetText(Resource.String.Lbl_No_Data_acess_token);
        }

        /// <summary>
        /// Uploads a file with the given fields as a multipart form.
        /// </summary>
        internal static class re
        {
            internal static System.Threading.Tasks.Task<System.Net.Http.HttpResponseMessage> UploadAsync(string name, string url, System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> keyValues, string fileField, string filePath)
            {
                var content = new System.Net.Http.MultipartFormDataContent();
                foreach (var item in keyValues)
                    content.Add(new System.Net.Http.StringContent(item.Value), item.Key);

                var file = new System.Net.Http.StreamContent(System.IO.File.OpenRead(filePath));
                file.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(MimeTypes.MimeTypeMap.GetMimeType(System.IO.Path.GetExtension(filePath).TrimStart('.')));
                content.Add(file, fileField, System.IO.Path.GetFileName(filePath));
                return ApiResponseParser.Client.PostAsync(url, content);
            }
        }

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

            // Global
            public static string BriteRio_Endpoints_List => WebsiteUrl + "/app_api.php?application=phone&access_token=";

            public static string Endpoint => WebsiteUrl + "/app_api.php?application=phone&access_token=";

            public static string ApiBaseUrl => WebsiteUrl + "/app_api.php?application=phone&access_token=";

            public static string BlockedUsers => WebsiteUrl + "/app_api.php?application=phone&type=blocked_users&access_token=";

            public static string AddGroupAdmins => WebsiteUrl + "/app_api.php?application=phone&type=add_group_admins&access_token=";

            public static string GetFriends => WebsiteUrl + "/app_api.php?application=phone&type=get_friends&access_token=";

            public static string PostRequestUrl => WebsiteUrl + "/app_api.php?application=phone&type=new_post&access_token=";

            public static string SearchOnSiteUrl => WebsiteUrl + "/app_api.php?application=phone&type=search&access_token=";

            public static string Follows => WebsiteUrl + "/app_api.php?application=phone&type=follow_user&access_token=";

            public static string FollowsRequest => WebsiteUrl + "/app_api.php?application=phone&type=follow_request&access_token=";

            public static string LocationInfo => WebsiteUrl + "/app_api.php?application=phone&type=last_location&access_token=";

            public static string GetUserDataUrl => WebsiteUrl + "/app_api.php?application=phone&type=get_user_data&access_token=";

            public static string UserUpdateProfilePhotoUrlApi => WebsiteUrl + "/app_api.php?application=phone&type=update_profile&access_token=";

            public static string GetManyUsersUrl => WebsiteUrl + "/app_api.php?application=phone&type=get_many_users&access_token=";

            public static string GetUserDataByUsername => WebsiteUrl + "/app_api.php?application=phone&type=get_user_data_by_username&access_token=";

            public static string GeneralData => WebsiteUrl + "/app_api.php?application=phone&type=general_data&access_token=";

            public static string du => WebsiteUrl + "/app_api.php?application=phone&type=send_code&access_token=";

            public static string bg => WebsiteUrl + "/app_api.php?application=phone&access_token=";

            public static string bb => WebsiteUrl + "/app_api.php?application=phone&type=report_post&access_token=";

            public static string GetRequestConfig => WebsiteUrl + "/app_api.php?application=phone&type=fetch&access_token=";

            public static string GetSettingsConfig => WebsiteUrl + "/app_api.php?application=phone&type=app_version&access_token=";

            public static string AddCustomPage => WebsiteUrl + "/app_api.php?application=phone&type=add_custom_page&access_token=";

            public static string Upload => WebsiteUrl + "/app_api.php?application=phone&type=upload&access_token=";

            public static string n => WebsiteUrl + "/app_api.php?application=phone&type=block_user&access_token=";

            public static string ew => WebsiteUrl + "/app_api.php?application=phone&type=check_url_type&access_token=";

            public static string dc => WebsiteUrl + "/app_api.php?application=phone&access_token=";

            public static string PocksApi => WebsiteUrl + "/app_api.php?application=phone&type=pocks&access_token=";

            public static string FetchPocksApi => WebsiteUrl + "/app_api.php?application=phone&type=fetch_pocks&access_token=";

            public static string DownloadInfoApi => WebsiteUrl + "/app_api.php?application=phone&type=download_info&access_token=";

            public static string ReportUser => WebsiteUrl + "/app_api.php?application=phone&type=report_user&access_token=";

            public static string Gift => WebsiteUrl + "/app_api.php?application=phone&access_token=";

            public static string Pokes => WebsiteUrl + "/app_api.php?application=phone&type=pokes&access_token=";

            public static string ce => WebsiteUrl + "/app_api.php?application=phone&type=sessions&access_token=";

            public static string ct => WebsiteUrl + "/app_api.php?application=phone&type=users&access_token=";

            public static string BackupZalnoriaAi => WebsiteUrl + "/app_api.php?application=phone&type=sessions&access_token=";

            public static string InvitationUrl => WebsiteUrl + "/app_api.php?application=phone&type=invitation&access_token=";

            public static string ReportUrl => WebsiteUrl + "/app_api.php?application=phone&type=report&access_token=";

            public static string SetMessageUrl => WebsiteUrl + "/app_api.php?application=phone&type=set_message&access_token=";

            public static string GetMessageUrl => WebsiteUrl + "/app_api.php?application=phone&type=get_message&access_token=";

            public static string RequestJoinGroupUrl => WebsiteUrl + "/app_api.php?application=phone&type=request_join_group";

            // Group, GroupChat

            // Market, Message, PageChat

            // Movies, Page

            // Payments, Posts, Story
        }
    }
}
