/*
 * Gathers, inside the partial InitializeWoWonder class, what the request code reads: thin wrappers
 * over Billing for tokens, settings and coded texts, string constants whose values are their own
 * names, localized messages fetched from Android resources on every read, a multipart upload
 * helper and the endpoint table. Every endpoint is a getter that joins WebsiteUrl with a path each
 * time it is read, so a change of WebsiteUrl reaches all of them at once. Most paths end in
 * access_token=, so the caller appends the token, while form fields such as type go in the body.
 * Nothing here caches a value.
 */
namespace GaldaLia
{
    public partial class InitializeWoWonder
    {
        /// <summary>
        /// The licence core as the requests name it: Billing.
        /// </summary>
        internal static partial class ApiUtilities
        {
            /// <summary>
            /// Forwards unchanged to Billing.BinaryD; GetErrorResult.GetErrorMessage and
            /// StringForBinary both arrive here through the int overload below.
            /// </summary>
            internal static string BinaryD(string text) => Billing.BinaryD(text);

            /// <summary>
            /// Converts the id to its decimal text first, so BinaryD(42) returns exactly what
            /// BinaryD("42") returns.
            /// </summary>
            internal static string BinaryD(int id) => Billing.BinaryD(id.ToString());

            /// <summary>
            /// Passes the key straight to Billing.GetSetting and returns its result as it is.
            /// </summary>
            internal static string GetSetting(string key) => Billing.GetSetting(key);

            /// <summary>
            /// FormPostUtils sends this result for LicenseKeys.AccessTokenKey as server_key, and
            /// ClientId.UserId returns the same value.
            /// </summary>
            internal static string GetToken(string key) => Billing.GetToken(key);
        }

        // Read by the requests: Address, Advertise, Album, Article, Auth
        internal static partial class ApiUtilities
        {
            /// <summary>
            /// Only writes null to Current.AccessToken; it sends nothing to the server, and forms
            /// already built keep their own reference to the old token string.
            /// </summary>
            internal static void ClearAccessToken() => Current.AccessToken = null;
        }

        internal static class T
        {
            /// <summary>
            /// nameof keeps only the last identifier, so P holds "RequestsAsync" with no class
            /// prefix; renaming that method updates the value at compile time.
            /// </summary>
            internal const string P = nameof(Requests.RequestsAsync);
        }

        // Read by the requests: Funding, Games, Jobs, Nearby, Offers
        internal const string xz = nameof(xz), yw = nameof(yw), yz = nameof(yz), yt = nameof(yt), yu = nameof(yu);

        /// <summary>
        /// Each constant here, like xz to yu above, holds its own identifier as text through
        /// nameof, so Ja equals "Ja"; renaming one at its declaration changes its value too.
        /// </summary>
        internal const string Ja = nameof(Ja), Jb = nameof(Jb), Jc = nameof(Jc), Jd = nameof(Jd), JE = nameof(JE), JJ = nameof(JJ), Jz = nameof(Jz);

        // Read by the requests: Global
        internal const int Success = 200;

        /// <summary>
        /// The requests' own strings under their short names. They stay hidden: each hands back its own name, undecoded.
        /// </summary>
        internal const string xx = nameof(xx), xy = nameof(xy), yx = nameof(yx), yy = nameof(yy), Js = nameof(Js), aB = nameof(aB), bO = nameof(bO), bq = nameof(bq), de = nameof(de), ev = nameof(ev), ByRef = nameof(ByRef),
            BC = nameof(BC), BD = nameof(BD), BE = nameof(BE), BF = nameof(BF), BG = nameof(BG), BH = nameof(BH), BI = nameof(BI), BJ = nameof(BJ), BK = nameof(BK), BL = nameof(BL), BM = nameof(BM), BN = nameof(BN), BO = nameof(BO), BT = nameof(BT), BV = nameof(BV), BW = nameof(BW), BX = nameof(BX), BY = nameof(BY), BZ = nameof(BZ),
            Ca = nameof(Ca), Cb = nameof(Cb), Cc = nameof(Cc), Cd = nameof(Cd), Ce = nameof(Ce), Cf = nameof(Cf), Cg = nameof(Cg), Ch = nameof(Ch), Ci = nameof(Ci), Cj = nameof(Cj), Ck = nameof(Ck), Cl = nameof(Cl), Cm = nameof(Cm), Cn = nameof(Cn), Co = nameof(Co), Cp = nameof(Cp), Cq = nameof(Cq), Cr = nameof(Cr), Cs = nameof(Cs), Ct = nameof(Ct), Cu = nameof(Cu), Cv = nameof(Cv), Cw = nameof(Cw), Cx = nameof(Cx), Cy = nameof(Cy), Cz = nameof(Cz),
            Da = nameof(Da), Db = nameof(Db), Dc = nameof(Dc), Dd = nameof(Dd), DF = nameof(DF), Df = nameof(Df), Dg = nameof(Dg), Dh = nameof(Dh);

        /// <summary>
        /// Both properties read Android string resources on each access rather than storing the
        /// text.
        /// </summary>
        internal static class ErrorMesseges
        {
            /// <summary>
            /// Same Lbl_No_Internet_Connection resource as NotConnectedString and
            /// GlobalVarWoWonder.NoConnectionAvailable, so one resource edit changes all three.
            /// </summary>
            internal static string NoInternetMessage => Android.App.Application.Context.GetText(Resource.String.Lbl_No_Internet_Connection);

            /// <summary>
            /// Shares Lbl_Error_AccessToken with ErrorAccessToken404, TokenValidationText,
            /// ErrorAccessToken and ErrorHandlers.Accesstoken_is_empty.
            /// </summary>
            internal static string EmptyAccessTokenMessage => Android.App.Application.Context.GetText(Resource.String.Lbl_Error_AccessToken);
        }

        /// <summary>
        /// A separate class from ErrorMesseges above; the spelling a caller writes decides which
        /// one it reaches.
        /// </summary>
        internal static class ErrorMessages
        {
            /// <summary>
            /// The generic Lbl_Error text, distinct from Back's Lbl_SomeThingWentWrong.
            /// </summary>
            internal static string DError_Data => Android.App.Application.Context.GetText(Resource.String.Lbl_Error);

            /// <summary>
            /// Same resource as GlobalVarWoWonder.NoAccessToken and
            /// ErrorExceptions.AccessTokenEmptyException, so all three always show the same text.
            /// </summary>
            internal static string DAccess_token => Android.App.Application.Context.GetText(Resource.String.Lbl_No_Data_acess_token);
        }

        /// <summary>
        /// Uploads a file with the given fields as a multipart form.
        /// </summary>
        internal static class re
        {
            /// <summary>
            /// Builds one multipart body with the text pairs first, in list order, and the file as
            /// the last part under fileField, then posts it to url on ApiResponseParser's shared
            /// client.
            /// </summary>
            internal static System.Threading.Tasks.Task<System.Net.Http.HttpResponseMessage> UploadAsync(string name, string url, System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> keyValues, string fileField, string filePath)
            {
                var content = new System.Net.Http.MultipartFormDataContent();
                // StringContent rejects a null value with ArgumentNullException, so every pair
                // needs a non-null Value; an empty string is sent as an empty part.
                foreach (var item in keyValues)
                    content.Add(new System.Net.Http.StringContent(item.Value), item.Key);

                // File.OpenRead throws at once if the path does not exist or cannot be read,
                // before any request is started.
                var file = new System.Net.Http.StreamContent(System.IO.File.OpenRead(filePath));
                // The extension is stripped of its dot before the lookup, e.g. photo.jpg gives
                // jpg; a file with no extension looks up an empty string.
                file.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(MimeTypes.MimeTypeMap.GetMimeType(System.IO.Path.GetExtension(filePath).TrimStart('.')));
                // The three-argument Add writes only the bare file name into the part's
                // Content-Disposition, so the server sees photo.jpg, not the full path.
                content.Add(file, fileField, System.IO.Path.GetFileName(filePath));
                // Returns the pending task without awaiting it, so network and HTTP errors appear
                // only when the caller awaits; the shared client's headers and timeout apply.
                return ApiResponseParser.Client.PostAsync(url, content);
            }
        }

        // Read by the requests: Group, GroupChat
        internal static string WoWonder_Connection_Error => Android.App.Application.Context.GetText(Resource.String.Lbl_Check_Your_Network_Connection);
        /// <summary>
        /// Reads Lbl_Error_AccessToken, the same text as EmptyAccessTokenMessage; the 404 in the
        /// name adds no status check.
        /// </summary>
        internal static string ErrorAccessToken404 => Android.App.Application.Context.GetText(Resource.String.Lbl_Error_AccessToken);
        /// <summary>
        /// Lbl_No_Internet, distinct from the Lbl_No_Internet_Connection read by
        /// ErrorMesseges.NoInternetMessage; ApiEndpoints.ErrorNetwork reads this same resource.
        /// </summary>
        internal static string ErrorNoInternet => Android.App.Application.Context.GetText(Resource.String.Lbl_No_Internet);
        /// <summary>
        /// Lbl_YouNeedAPIKey also backs TokenValidationTextEmpty, WowFiles.PostDataDefaultThrow,
        /// Key and ErrorWoWonderText.PageUrlNullException.
        /// </summary>
        internal static string ErrorApiKey => Android.App.Application.Context.GetText(Resource.String.Lbl_YouNeedAPIKey);
        /// <summary>
        /// Read from AppSettings on each access, so a language change shows in the next read.
        /// </summary>
        internal static string Lang => AppSettings.Lang;
        /// <summary>
        /// Same route as GetErrorResult.GetErrorMessage: the id's decimal text goes to
        /// Billing.BinaryD through ApiUtilities.
        /// </summary>
        internal static string StringForBinary(int id) => ApiUtilities.BinaryD(id);

        /// <summary>
        /// Inside InitializeWoWonder this nested Constant hides the top-level GaldaLia.Constant, so
        /// Constant.AccessToken does not resolve here without a namespace prefix.
        /// </summary>
        internal static class Constant
        {
            /// <summary>
            /// A fixed label, unlike Methods.AppInterface.GetUserAgent, which adds the assembly
            /// version.
            /// </summary>
            internal const string UserAgent = "GaldaLia";
        }

        // Read by the requests: Market, Message, PageChat
        internal static class ClientId
        {
            /// <summary>
            /// Returns GetToken for LicenseKeys.AccessTokenKey, the value FormPostUtils sends as
            /// server_key; no user data is read.
            /// </summary>
            internal static string UserId => ApiUtilities.GetToken(InAppBilling.InAppCore.LicenseKeys.AccessTokenKey);
        }

        internal static class ExceptionText
        {
            /// <summary>
            /// Same resource as ErrorAccessToken; TokenValidationTextEmpty below reads the API key
            /// message instead.
            /// </summary>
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
        internal static string InternetIsDisconnectedString => Android.App.Application.Context.GetText(Resource.String.InternetIsDisconnected);

        /// <summary>
        /// Same Lbl_No_Internet_Connection text as ErrorMesseges.NoInternetMessage, unlike
        /// InternetIsDisconnectedString above, which reads its own resource.
        /// </summary>
        internal static string NotConnectedString => Android.App.Application.Context.GetText(Resource.String.Lbl_No_Internet_Connection);

        /// <summary>
        /// Returns the literal field name, the same text as GaldaLia.Constant.AccessToken, never an
        /// actual token value.
        /// </summary>
        internal static string GetAccessToken() => "access_token";

        internal static class WowFiles
        {
            internal static string PostDataDefaultThrow => Android.App.Application.Context.GetText(Resource.String.Lbl_YouNeedAPIKey);
        }

        // Read by the requests: Payments, Posts, Story
        internal static string Back => Android.App.Application.Context.GetText(Resource.String.Lbl_SomeThingWentWrong);

        /// <summary>
        /// Another read of Lbl_YouNeedAPIKey; none of these properties caches, so each read asks
        /// the resources again.
        /// </summary>
        internal static string Key => Android.App.Application.Context.GetText(Resource.String.Lbl_YouNeedAPIKey);

        /// <summary>
        /// Reads Lbl_CantSendRequests; nothing in this getter checks any wallet state.
        /// </summary>
        internal static string GetWalletSystemStatus => Android.App.Application.Context.GetText(Resource.String.Lbl_CantSendRequests);

        internal static string ErrorAccessToken => Android.App.Application.Context.GetText(Resource.String.Lbl_Error_AccessToken);

        /// <summary>
        /// Same text as GaldaLia.Constant.Type; both name the form field that FormPostUtils fills
        /// from its type argument.
        /// </summary>
        internal const string type = "type";

        /// <summary>
        /// Values for that type field; typePurchased matches the purchased type in
        /// ApiEndpoints.FollowG.
        /// </summary>
        internal const string typePurchased = "purchased";

        internal const string typePayments = "payments";

        internal const string get = "get";

        /// <summary>
        /// An alias read through to WebsiteUrl each time, so it follows any change to the site
        /// address.
        /// </summary>
        internal static string PostUrl => WebsiteUrl;

        /// <summary>
        /// A bare path with no site address; callers must prefix one and append the token, unlike
        /// the ApiEndpoints getters, which already include WebsiteUrl.
        /// </summary>
        internal const string GetFundingsApi = "/app_api.php?application=phone&type=funding_pay&access_token=";

        /// <summary>
        /// Both live properties return ProductionUrl and both sandbox ones SandboxUrl, so the V2
        /// names select no other base; assigning ApiEndpoints' properties changes all four.
        /// </summary>
        public static string CashFreeLiveUrl => ApiEndpoints.ProductionUrl;

        public static string CashFreeSandboxUrl => ApiEndpoints.SandboxUrl;

        public static string CashFreeLiveUrlV2 => ApiEndpoints.ProductionUrl;

        public static string CashFreeSandboxUrlV2 => ApiEndpoints.SandboxUrl;

        /// <summary>
        /// A relative path with no leading slash, joined to ProductionUrl, whose default ends in a
        /// slash, giving one separator between them.
        /// </summary>
        internal const string GetAPI_BankTransfer_CashFree = "api/v1/order/info/status";

        /// <summary>
        /// Always built on ProductionUrl, never SandboxUrl, so it ignores any sandbox choice made
        /// elsewhere; a ProductionUrl set without a trailing slash runs base and path together.
        /// </summary>
        public static string GetAPI_Wallet_CashFree => ApiEndpoints.ProductionUrl + GetAPI_BankTransfer_CashFree;

        /// <summary>
        /// The API's endpoints: the site address of the accepted licence and the API path, ending so that the access token appended by the caller forms the query.
        /// </summary>
        public static class ApiEndpoints
        {
            // File uploader
            public static string SendMessage => WebsiteUrl + "/app_api.php?application=phone&type=send_message&access_token=";
            /// <summary>
            /// With SendMessage and SendGroupMessage these carry their type in the query string
            /// itself, unlike Endpoint, whose address names no type.
            /// </summary>
            public static string SendPageMessage => WebsiteUrl + "/app_api.php?application=phone&type=send_page_message&access_token=";
            public static string SendGroupMessage => WebsiteUrl + "/app_api.php?application=phone&type=send_group_message&access_token=";

            // Address, Advertise, Album, Article, Auth
            public static string AddressUrl => WebsiteUrl + "/api/address?access_token=";
            /// <summary>
            /// An /api/ route rather than app_api.php, so its action comes from the path, not a
            /// type parameter.
            /// </summary>
            public static string AdsApi => WebsiteUrl + "/api/ads?access_token=";
            public static string AlbumUrl => WebsiteUrl + "/api/album?access_token=";
            /// <summary>
            /// Differs from AlbumUrl only by the plural path segment; the two are separate routes.
            /// </summary>
            public static string Albums => WebsiteUrl + "/api/albums?access_token=";
            /// <summary>
            /// Uses the generic comments path; nothing in the address itself names articles.
            /// </summary>
            public static string ArticleCommentsUrl => WebsiteUrl + "/api/comments?access_token=";
            public static string UserArticlesUrl => WebsiteUrl + "/api/get-user-articles?access_token=";
            /// <summary>
            /// get-articles here and get-user-articles above are distinct routes; PostArticles
            /// posts to a third.
            /// </summary>
            public static string ArticlesUrl => WebsiteUrl + "/api/get-articles?access_token=";
            public static string PostArticles => WebsiteUrl + "/api/post-articles?access_token=";
            /// <summary>
            /// Ends in /api/ with no query, so a caller appends a route name and its own
            /// access_token parameter.
            /// </summary>
            public static string ApiRoot => WebsiteUrl + "/api/";
            public static string DeleteUserUrl => WebsiteUrl + "/api/delete-user?access_token=";
            /// <summary>
            /// With AuthenticationWoWonderUrl and CreateNewAccountWoWonderUrl below, ends with no
            /// query at all, so a token appended directly would join the path.
            /// </summary>
            public static string IsActiveUserUrl => WebsiteUrl + "/api/is-active-user";
            public static string AuthenticationWoWonderUrl => WebsiteUrl + "/api/auth";
            public static string CreateNewAccountWoWonderUrl => WebsiteUrl + "/api/create-account";

            // Call, Comment, Event
            public static string Website => WebsiteUrl;
            /// <summary>
            /// Just the text api_v4 with no site address or slashes; any address built from it is
            /// assembled by the caller.
            /// </summary>
            public static string api_v4_function => "api_v4";
            /// <summary>
            /// Looks up any Android string resource by id on each call; an id with no resource
            /// makes GetText throw Resources.NotFoundException.
            /// </summary>
            public static string Get_String(int id) => Android.App.Application.Context.GetText(id);
            /// <summary>
            /// start_calls, plural, unlike SendCallUrl's start_call below; the two addresses differ
            /// only by that s.
            /// </summary>
            public static string SendCallsUrl => WebsiteUrl + "/app_api.php?application=phone&type=start_calls&access_token=";
            public static string SendCallUrl => WebsiteUrl + "/app_api.php?application=phone&type=start_call&access_token=";
            public static string SendCall => WebsiteUrl + "/app_api.php?application=phone&type=send_call&access_token=";
            /// <summary>
            /// Named for starting a call, but its type is is_other_online; the address, not the
            /// name, decides the request.
            /// </summary>
            public static string StartCallUrl => WebsiteUrl + "/app_api.php?application=phone&type=is_other_online&access_token=";
            public static string DeleteCallUrl => WebsiteUrl + "/app_api.php?application=phone&type=delete_call&access_token=";
            public static string AnswerCallAgoraUrl => WebsiteUrl + "/app_api.php?application=phone&type=answer_call_agora&access_token=";
            public static string CallUserAgoraUrl => WebsiteUrl + "/app_api.php?application=phone&type=call_user_agora&access_token=";
            public static string CallTypeUrl => WebsiteUrl + "/app_api.php?application=phone&type=call_type&access_token=";
            /// <summary>
            /// Carries no type parameter and equals Endpoint, ApiBaseUrl, BaseUrl, Gift and
            /// ApiPageSend, so only the posted fields tell these requests apart.
            /// </summary>
            public static string ApiUrl => WebsiteUrl + "/app_api.php?application=phone&access_token=";
            public static string AddCommentApi => WebsiteUrl + "/app_api.php?application=phone&type=add_comment&access_token=";
            public static string LikeCommentApi => WebsiteUrl + "/app_api.php?application=phone&type=like_comment&access_token=";
            public static string CommentsUrl => WebsiteUrl + "/app_api.php?application=phone&type=comments&access_token=";
            public static string DeleteCommentUrl => WebsiteUrl + "/app_api.php?application=phone&type=delete_comment&access_token=";
            public static string GetEventById => WebsiteUrl + "/app_api.php?application=phone&type=get_event_by_id&access_token=";
            /// <summary>
            /// The only /api/v3/ route in the table; GetEventById above reaches an event through
            /// app_api.php instead.
            /// </summary>
            public static string GetApiV3Url => WebsiteUrl + "/api/v3/get-event-by-id?access_token=";
            public static string CreateEvent => WebsiteUrl + "/app_api.php?application=phone&type=create_event&access_token=";
            /// <summary>
            /// Exactly the same address as CreateEvent, as EditEventUrl is of EditEvent and
            /// GetGoToEventUrl of GoToEventUrl.
            /// </summary>
            public static string CreateEventUrl => WebsiteUrl + "/app_api.php?application=phone&type=create_event&access_token=";
            public static string EditEvent => WebsiteUrl + "/app_api.php?application=phone&type=edit_event&access_token=";
            public static string EditEventUrl => WebsiteUrl + "/app_api.php?application=phone&type=edit_event&access_token=";
            public static string GetEventsUrl => WebsiteUrl + "/app_api.php?application=phone&type=get_events&access_token=";
            public static string GoToEventUrl => WebsiteUrl + "/app_api.php?application=phone&type=go_to_event&access_token=";
            public static string GetGoToEventUrl => WebsiteUrl + "/app_api.php?application=phone&type=go_to_event&access_token=";
            public static string InterestEventUrl => WebsiteUrl + "/app_api.php?application=phone&type=interest_event&access_token=";
            /// <summary>
            /// update_event is its own type, apart from edit_event used by EditEvent and
            /// EditEventUrl.
            /// </summary>
            public static string UpdateEventUrl => WebsiteUrl + "/app_api.php?application=phone&type=update_event&access_token=";

            // Funding, Games, Jobs, Nearby, Offers
            public static string FundingUrl => WebsiteUrl + "/api/funding?access_token=";

            /// <summary>
            /// A crowdfunding route beside FundingUrl; GetFundingsApi's funding_pay type goes
            /// through app_api.php instead.
            /// </summary>
            public static string CrowdfundingUrl => WebsiteUrl + "/api/crowdfunding?access_token=";

            public static string WRequest => WebsiteUrl + "/api/request?access_token=";

            public static string GamesUrl => WebsiteUrl + "/api/games?access_token=";

            /// <summary>
            /// RequestJobs is the plural jobs route and JobsUrl below the singular job route,
            /// whatever the member names suggest.
            /// </summary>
            public static string RequestJobs => WebsiteUrl + "/api/jobs?access_token=";

            public static string JobsUrl => WebsiteUrl + "/api/job?access_token=";

            public static string BusinessMapAsync => WebsiteUrl + "/api/nearby-business?access_token=";

            /// <summary>
            /// Points at the update-offer route; the member name mentions gallery posts, but the
            /// address is the offer update.
            /// </summary>
            public static string FunctionUpdateGalleryPost => WebsiteUrl + "/api/update-offer?access_token=";

            /// <summary>
            /// The offers list route, distinct from the app_api.php base that BaseUrl names.
            /// </summary>
            public static string BaseUrl2 => WebsiteUrl + "/api/offers?access_token=";

            // Global
            public static string BriteRio_Endpoints_List => WebsiteUrl + "/app_api.php?application=phone&access_token=";

            /// <summary>
            /// FormPostUtils builds its forms for this address; with no type in the query, the
            /// body's type and request pairs are the only per-call values besides the token.
            /// </summary>
            public static string Endpoint => WebsiteUrl + "/app_api.php?application=phone&access_token=";

            /// <summary>
            /// Same string as Endpoint and BriteRio_Endpoints_List, but each is its own getter, so
            /// editing one path leaves the others unchanged.
            /// </summary>
            public static string ApiBaseUrl => WebsiteUrl + "/app_api.php?application=phone&access_token=";

            public static string BlockedUsers => WebsiteUrl + "/app_api.php?application=phone&type=blocked_users&access_token=";

            public static string AddGroupAdmins => WebsiteUrl + "/app_api.php?application=phone&type=add_group_admins&access_token=";

            public static string GetFriends => WebsiteUrl + "/app_api.php?application=phone&type=get_friends&access_token=";

            /// <summary>
            /// Same type=new_post as PostsUrl further down; the two names give one address.
            /// </summary>
            public static string PostRequestUrl => WebsiteUrl + "/app_api.php?application=phone&type=new_post&access_token=";

            /// <summary>
            /// search covers the whole site; groups and posts have their own search types below.
            /// </summary>
            public static string SearchOnSiteUrl => WebsiteUrl + "/app_api.php?application=phone&type=search&access_token=";

            public static string Follows => WebsiteUrl + "/app_api.php?application=phone&type=follow_user&access_token=";

            public static string FollowsRequest => WebsiteUrl + "/app_api.php?application=phone&type=follow_request&access_token=";

            public static string LocationInfo => WebsiteUrl + "/app_api.php?application=phone&type=last_location&access_token=";

            public static string GetUserDataUrl => WebsiteUrl + "/app_api.php?application=phone&type=get_user_data&access_token=";

            /// <summary>
            /// Named for the profile photo, but its type is update_profile.
            /// </summary>
            public static string UserUpdateProfilePhotoUrlApi => WebsiteUrl + "/app_api.php?application=phone&type=update_profile&access_token=";

            public static string GetManyUsersUrl => WebsiteUrl + "/app_api.php?application=phone&type=get_many_users&access_token=";

            public static string GetUserDataByUsername => WebsiteUrl + "/app_api.php?application=phone&type=get_user_data_by_username&access_token=";

            public static string GeneralData => WebsiteUrl + "/app_api.php?application=phone&type=general_data&access_token=";

            public static string SendCodeUrl => WebsiteUrl + "/app_api.php?application=phone&type=send_code&access_token=";

            public static string ReportPostUrl => WebsiteUrl + "/app_api.php?application=phone&type=report_post&access_token=";

            public static string GetRequestConfig => WebsiteUrl + "/app_api.php?application=phone&type=fetch&access_token=";

            /// <summary>
            /// Its type is app_version, whatever the settings name suggests.
            /// </summary>
            public static string GetSettingsConfig => WebsiteUrl + "/app_api.php?application=phone&type=app_version&access_token=";

            public static string AddCustomPage => WebsiteUrl + "/app_api.php?application=phone&type=add_custom_page&access_token=";

            /// <summary>
            /// type=upload on app_api.php; re.UploadAsync takes any full address, such as this one
            /// followed by the token.
            /// </summary>
            public static string Upload => WebsiteUrl + "/app_api.php?application=phone&type=upload&access_token=";

            public static string BlockUserUrl => WebsiteUrl + "/app_api.php?application=phone&type=block_user&access_token=";

            public static string CheckUrlTypeUrl => WebsiteUrl + "/app_api.php?application=phone&type=check_url_type&access_token=";

            /// <summary>
            /// pocks, as spelled in the address; Pokes below uses the different type pokes.
            /// </summary>
            public static string PocksApi => WebsiteUrl + "/app_api.php?application=phone&type=pocks&access_token=";

            public static string FetchPocksApi => WebsiteUrl + "/app_api.php?application=phone&type=fetch_pocks&access_token=";

            public static string DownloadInfoApi => WebsiteUrl + "/app_api.php?application=phone&type=download_info&access_token=";

            public static string ReportUser => WebsiteUrl + "/app_api.php?application=phone&type=report_user&access_token=";

            /// <summary>
            /// A bare base address with no gift type; FormPostUtils' idGift argument supplies a
            /// gift_id field for the body.
            /// </summary>
            public static string Gift => WebsiteUrl + "/app_api.php?application=phone&access_token=";

            public static string Pokes => WebsiteUrl + "/app_api.php?application=phone&type=pokes&access_token=";

            /// <summary>
            /// BackupZalnoriaAi below is the very same address; FormPostUtils' GetSessionsArray and
            /// DeleteSessionsArray build forms of the credentials alone or plus an id.
            /// </summary>
            public static string SessionsUrl => WebsiteUrl + "/app_api.php?application=phone&type=sessions&access_token=";

            public static string UsersUrl => WebsiteUrl + "/app_api.php?application=phone&type=users&access_token=";

            public static string BackupZalnoriaAi => WebsiteUrl + "/app_api.php?application=phone&type=sessions&access_token=";

            /// <summary>
            /// invitation here; FormPostUtils takes code and phone__number arguments that become
            /// code and phone_number fields.
            /// </summary>
            public static string InvitationUrl => WebsiteUrl + "/app_api.php?application=phone&type=invitation&access_token=";

            public static string ReportUrl => WebsiteUrl + "/app_api.php?application=phone&type=report&access_token=";

            public static string SetMessageUrl => WebsiteUrl + "/app_api.php?application=phone&type=set_message&access_token=";

            public static string GetMessageUrl => WebsiteUrl + "/app_api.php?application=phone&type=get_message&access_token=";

            /// <summary>
            /// Ends at the type with no access_token= parameter, so appending a bare token, as with
            /// the other entries, would run it onto the request_join_group value.
            /// </summary>
            public static string RequestJoinGroupUrl => WebsiteUrl + "/app_api.php?application=phone&type=request_join_group";

            // Group, GroupChat
            public static string CreateGroup => WebsiteUrl + "/app_api.php?application=phone&type=create_group&access_token=";
            /// <summary>
            /// delete_group; LeaveGroupUrl and LeaveGroupChatUrl below are separate types for
            /// leaving.
            /// </summary>
            public static string DeleteGroupUrl => WebsiteUrl + "/app_api.php?application=phone&type=delete_group&access_token=";
            public static string GetGroupDataUrl => WebsiteUrl + "/app_api.php?application=phone&type=get_group_data&access_token=";
            public static string UpdateGroupDataUrl => WebsiteUrl + "/app_api.php?application=phone&type=update_group_data&access_token=";
            public static string JoinGroupUrl => WebsiteUrl + "/app_api.php?application=phone&type=join_group&access_token=";
            public static string LeaveGroupUrl => WebsiteUrl + "/app_api.php?application=phone&type=leave_group&access_token=";
            public static string GroupSearchUrl => WebsiteUrl + "/app_api.php?application=phone&type=search_groups&access_token=";
            public static string GetGroupsByCategoryApi => WebsiteUrl + "/app_api.php?application=phone&type=get_groups_by_category&access_token=";
            /// <summary>
            /// get_group_members and group_members are two different type values; GroupCreateWorker
            /// parses its reply as GetGroupMembersObject whichever was called.
            /// </summary>
            public static string GetGroupMembersApi => WebsiteUrl + "/app_api.php?application=phone&type=get_group_members&access_token=";
            public static string GroupMembersUrl => WebsiteUrl + "/app_api.php?application=phone&type=group_members&access_token=";
            public static string GroupAdminsUrl => WebsiteUrl + "/app_api.php?application=phone&type=group_admins&access_token=";
            public static string GetGroupJoinRequestsApi => WebsiteUrl + "/app_api.php?application=phone&type=group_join_requests&access_token=";
            public static string GetPendingGroupMembers => WebsiteUrl + "/app_api.php?application=phone&type=pending_group_members&access_token=";
            public static string AcceptOrRejectGroupJoinRequest => WebsiteUrl + "/app_api.php?application=phone&type=accept_reject_group_join_request&access_token=";
            /// <summary>
            /// group_code_request differs from request_join_group, the type that
            /// RequestJoinGroupUrl names without a token.
            /// </summary>
            public static string GroupCodeRequest => WebsiteUrl + "/app_api.php?application=phone&type=group_code_request&access_token=";
            public static string GroupChatUrl => WebsiteUrl + "/app_api.php?application=phone&type=group_chat&access_token=";
            /// <summary>
            /// Same address as GroupChatUrl above.
            /// </summary>
            public static string GroupChat => WebsiteUrl + "/app_api.php?application=phone&type=group_chat&access_token=";
            public static string LeaveGroupChatUrl => WebsiteUrl + "/app_api.php?application=phone&type=leave_group_chat&access_token=";
            /// <summary>
            /// Another bare base address equal to Endpoint; no page send type appears in it.
            /// </summary>
            public static string ApiPageSend => WebsiteUrl + "/app_api.php?application=phone&access_token=";

            // Market, Message, PageChat
            public static string Api_V2_Url => WebsiteUrl + "/api/v2/?access_token=";
            /// <summary>
            /// The market route; CreateProduct and EditProduct use their own paths rather than a
            /// type on this one.
            /// </summary>
            public static string Link_Api => WebsiteUrl + "/api/market?access_token=";
            public static string CreateProduct => WebsiteUrl + "/api/create-product?access_token=";
            public static string EditProduct => WebsiteUrl + "/api/edit-product?access_token=";
            public static string MarketCheckout => WebsiteUrl + "/api/checkout?access_token=";
            /// <summary>
            /// React, pin, favourite, forward and listening each have their own /api/ path; pins
            /// and favourites also have separate get- routes.
            /// </summary>
            public static string ReactMessage => WebsiteUrl + "/api/react-message?access_token=";
            public static string PinMessage => WebsiteUrl + "/api/pin-message?access_token=";
            public static string GetPinMessage => WebsiteUrl + "/api/get-pin-message?access_token=";
            public static string FavoriteMessage => WebsiteUrl + "/api/fav-message?access_token=";
            public static string GetFavoriteMessage => WebsiteUrl + "/api/get-fav-message?access_token=";
            public static string ForwardMessage => WebsiteUrl + "/api/forward-message?access_token=";
            public static string ListeningMessage => WebsiteUrl + "/api/listening-message?access_token=";
            /// <summary>
            /// The /api/send-message route, apart from the app_api.php SendMessage and the /api/v2/
            /// SendMessageMultiMediaFilesV2: three addresses for sending.
            /// </summary>
            public static string ApiSendMessageUrl => WebsiteUrl + "/api/send-message?access_token=";
            /// <summary>
            /// delete-messages, delete-message-for-me and DeleteMessageEndpoint's delete-message
            /// are three distinct routes differing only by suffix.
            /// </summary>
            public static string DeleteMessagesUrl => WebsiteUrl + "/api/delete-messages?access_token=";
            public static string DeleteMessageForMeUrl => WebsiteUrl + "/api/delete-message-for-me?access_token=";
            public static string ArchivedChatsUrl => WebsiteUrl + "/api/get-archived-chats?access_token=";
            /// <summary>
            /// get-chats here, get-archived-chats above and load-chats below are three separate
            /// routes.
            /// </summary>
            public static string GetChatsUrl => WebsiteUrl + "/api/get-chats?access_token=";
            public static string LoadMessages => WebsiteUrl + "/api/load-messages?access_token=";
            public static string CheckForNewMessages => WebsiteUrl + "/api/check-for-new-messages?access_token=";
            public static string LoadMoreMessages => WebsiteUrl + "/api/load-more-messages?access_token=";
            public static string LoadChats => WebsiteUrl + "/api/load-chats?access_token=";
            public static string DeleteMessageEndpoint => WebsiteUrl + "/api/delete-message?access_token=";
            public static string PostMessageWithFieldsEndpoint => WebsiteUrl + "/api/post-message-with-fields?access_token=";
            public static string PostMessageBasicEndpoint => WebsiteUrl + "/api/post-message?access_token=";
            /// <summary>
            /// Built under the /api/v2/ prefix that Api_V2_Url ends at.
            /// </summary>
            public static string SendMessageMultiMediaFilesV2 => WebsiteUrl + "/api/v2/send-message?access_token=";
            public static string SendMessageSeenV2 => WebsiteUrl + "/api/v2/seen-message?access_token=";

            // Movies, Page
            public static string BaseUrl => WebsiteUrl + "/app_api.php?application=phone&access_token=";
            /// <summary>
            /// The V2 suffix is only in the name; the address uses app_api.php like the older
            /// entries.
            /// </summary>
            public static string GetMoviesV2 => WebsiteUrl + "/app_api.php?application=phone&type=get_movies&access_token=";
            public static string get_movie_commentsV2 => WebsiteUrl + "/app_api.php?application=phone&type=get_movie_comments&access_token=";
            public static string get_movie_repliesV2 => WebsiteUrl + "/app_api.php?application=phone&type=get_movie_replies&access_token=";
            public static string create_movie_commentsV2 => WebsiteUrl + "/app_api.php?application=phone&type=create_movie_comments&access_token=";
            public static string create_movie_repliesV2 => WebsiteUrl + "/app_api.php?application=phone&type=create_movie_replies&access_token=";
            public static string manage_movie_commentV2 => WebsiteUrl + "/app_api.php?application=phone&type=manage_movie_comment&access_token=";
            public static string GetPostMovies => WebsiteUrl + "/app_api.php?application=phone&type=get_post_movies&access_token=";
            /// <summary>
            /// my_pages here and get_my_pages in GetMyPages below are separate type values.
            /// </summary>
            public static string MyPagesUrl => WebsiteUrl + "/app_api.php?application=phone&type=my_pages&access_token=";
            public static string GetPageDataUrl => WebsiteUrl + "/app_api.php?application=phone&type=get_page_data&access_token=";
            public static string GetPageMembersUrl => WebsiteUrl + "/app_api.php?application=phone&type=get_page_members&access_token=";
            public static string PageRatingsGet => WebsiteUrl + "/app_api.php?application=phone&type=get_page_ratings&access_token=";
            /// <summary>
            /// PagesInviteSearch below is the identical address; nothing in it tells a search
            /// apart.
            /// </summary>
            public static string PagesInvite => WebsiteUrl + "/app_api.php?application=phone&type=page_invite_list&access_token=";
            public static string PagesInviteSearch => WebsiteUrl + "/app_api.php?application=phone&type=page_invite_list&access_token=";
            public static string GetMyPages => WebsiteUrl + "/app_api.php?application=phone&type=get_my_pages&access_token=";
            public static string GetInvites => WebsiteUrl + "/app_api.php?application=phone&type=get_invites&access_token=";
            /// <summary>
            /// execute_request, a generic type; the body's fields carry what is executed.
            /// </summary>
            public static string ExecuteRequest => WebsiteUrl + "/app_api.php?application=phone&type=execute_request&access_token=";
            public static string InvitePages => WebsiteUrl + "/app_api.php?application=phone&type=invite_pages&access_token=";
            public static string DeletePage => WebsiteUrl + "/app_api.php?application=phone&type=delete_page&access_token=";
            public static string PostPages => WebsiteUrl + "/app_api.php?application=phone&type=create_page&access_token=";
            public static string LikePage => WebsiteUrl + "/app_api.php?application=phone&type=like_page&access_token=";
            /// <summary>
            /// rate_page, create_page_rating and get_page_rating are three type values;
            /// PageRatingsGet uses get_page_ratings, plural.
            /// </summary>
            public static string RatePageUrl => WebsiteUrl + "/app_api.php?application=phone&type=rate_page&access_token=";
            public static string ReportPageUrl => WebsiteUrl + "/app_api.php?application=phone&type=report_page&access_token=";
            public static string UpdatePageDataUrl => WebsiteUrl + "/app_api.php?application=phone&type=update_page_data&access_token=";
            public static string CreatePageRatingUrl => WebsiteUrl + "/app_api.php?application=phone&type=create_page_rating&access_token=";
            public static string GetPageRatingUrl => WebsiteUrl + "/app_api.php?application=phone&type=get_page_rating&access_token=";

            // Payments, Posts, Story
            public static string PaymentUrl => WebsiteUrl + "/app_api.php?application=phone&type=payment&access_token=";

            public static string SecurionOrderUrl => WebsiteUrl + "/app_api.php?application=phone&type=securionpay&access_token=";

            public static string PaymentRequestUrl => WebsiteUrl + "/app_api.php?application=phone&type=payment_request&access_token=";

            /// <summary>
            /// wallet, authorize and coinpayments are separate types, each on the same app_api.php
            /// base.
            /// </summary>
            public static string PaymentWalletApi => WebsiteUrl + "/app_api.php?application=phone&type=wallet&access_token=";

            public static string PaymentAuthorizeApi => WebsiteUrl + "/app_api.php?application=phone&type=authorize&access_token=";

            public static string PaymentCoinbaseApi => WebsiteUrl + "/app_api.php?application=phone&type=coinpayments&access_token=";

            public static string OrderUrl => WebsiteUrl + "/app_api.php?application=phone&type=order&access_token=";

            /// <summary>
            /// Named for a payment API, but its type is create_order, next to OrderUrl's order.
            /// </summary>
            public static string PaymentApiUrl => WebsiteUrl + "/app_api.php?application=phone&type=create_order&access_token=";

            /// <summary>
            /// Its type is purchased, the value of typePurchased, not any follow action.
            /// </summary>
            public static string FollowG => WebsiteUrl + "/app_api.php?application=phone&type=purchased&access_token=";

            public static string PaymentOneUrl => WebsiteUrl + "/app_api.php?application=phone&type=initialize_payment&access_token=";

            public static string PaymentTwoUrl => WebsiteUrl + "/app_api.php?application=phone&type=subscribe&access_token=";

            /// <summary>
            /// A site route of type stripe_payment, distinct from API_Stripe_Secret_Key, which
            /// points at the payment service's own address.
            /// </summary>
            public static string API_Set_Stripe_Payment => WebsiteUrl + "/app_api.php?application=phone&type=stripe_payment&access_token=";

            /// <summary>
            /// PostActions below is the same address; LikePosts uses post_action, singular, a
            /// different type value.
            /// </summary>
            public static string PostActionsUrl => WebsiteUrl + "/app_api.php?application=phone&type=post_actions&access_token=";

            public static string GetPostDataUrl => WebsiteUrl + "/app_api.php?application=phone&type=get_post_data&access_token=";

            /// <summary>
            /// Same address as GetPostDataUrl above.
            /// </summary>
            public static string GetPostData => WebsiteUrl + "/app_api.php?application=phone&type=get_post_data&access_token=";

            /// <summary>
            /// posts, popular_posts, boosted_posts and live_posts are four separate types with no
            /// paging in the address; limit and offset come through FormPostUtils fields.
            /// </summary>
            public static string GlobalPostsUrl => WebsiteUrl + "/app_api.php?application=phone&type=posts&access_token=";

            public static string PopularPostsUrl => WebsiteUrl + "/app_api.php?application=phone&type=popular_posts&access_token=";

            public static string BoostedPostsUrl => WebsiteUrl + "/app_api.php?application=phone&type=boosted_posts&access_token=";

            public static string LivePostsUrl => WebsiteUrl + "/app_api.php?application=phone&type=live_posts&access_token=";

            public static string PostReactionsUrl => WebsiteUrl + "/app_api.php?application=phone&type=post_reactions&access_token=";

            /// <summary>
            /// vote_poll votes on a poll; PolePostUrl's add_poll creates one.
            /// </summary>
            public static string VotePollUrl => WebsiteUrl + "/app_api.php?application=phone&type=vote_poll&access_token=";

            public static string MemoriesUrl => WebsiteUrl + "/app_api.php?application=phone&type=memories&access_token=";

            public static string PostsUrl => WebsiteUrl + "/app_api.php?application=phone&type=new_post&access_token=";

            public static string PolePostUrl => WebsiteUrl + "/app_api.php?application=phone&type=add_poll&access_token=";

            /// <summary>
            /// watch_ads is its own type, apart from AdsApi's /api/ads route.
            /// </summary>
            public static string WatchAdsUrl => WebsiteUrl + "/app_api.php?application=phone&type=watch_ads&access_token=";

            /// <summary>
            /// comments_live here, live_comments for LiveCommentsUrl below; the two type values are
            /// easy to swap.
            /// </summary>
            public static string CommentsLiveUrl => WebsiteUrl + "/app_api.php?application=phone&type=comments_live&access_token=";

            public static string GifCategoriesUrl => WebsiteUrl + "/app_api.php?application=phone&type=gif_categories&access_token=";

            /// <summary>
            /// create_post, a third posting type beside new_post and add_poll.
            /// </summary>
            public static string CreatePostUrl => WebsiteUrl + "/app_api.php?application=phone&type=create_post&access_token=";

            public static string DeletePostUrl => WebsiteUrl + "/app_api.php?application=phone&type=delete_post&access_token=";

            public static string PostActions => WebsiteUrl + "/app_api.php?application=phone&type=post_actions&access_token=";

            /// <summary>
            /// AddPinPost at the end of the table reads through to this getter, so both always give
            /// the same address.
            /// </summary>
            public static string SetPinPost => WebsiteUrl + "/app_api.php?application=phone&type=pin_post&access_token=";

            public static string LikePosts => WebsiteUrl + "/app_api.php?application=phone&type=post_action&access_token=";

            public static string SendPostDataUrl => WebsiteUrl + "/app_api.php?application=phone&type=send_post_data&access_token=";

            public static string SearchPostsUrl => WebsiteUrl + "/app_api.php?application=phone&type=search_posts&access_token=";

            public static string CreateLiveUrl => WebsiteUrl + "/app_api.php?application=phone&type=create_live&access_token=";

            public static string DeleteLiveUrl => WebsiteUrl + "/app_api.php?application=phone&type=delete_live&access_token=";

            public static string LiveThumbnailUrl => WebsiteUrl + "/app_api.php?application=phone&type=live_thumbnail&access_token=";

            public static string LiveCommentsUrl => WebsiteUrl + "/app_api.php?application=phone&type=live_comments&access_token=";

            /// <summary>
            /// hide_post only; deleting goes through DeletePostUrl's delete_post.
            /// </summary>
            public static string HidePostUrl => WebsiteUrl + "/app_api.php?application=phone&type=hide_post&access_token=";

            /// <summary>
            /// create_story; CreateStoryView further down uses create_story_view, a separate type.
            /// </summary>
            public static string StoryPost => WebsiteUrl + "/app_api.php?application=phone&type=create_story&access_token=";

            /// <summary>
            /// delete_story here and delete_user_story in DeleteUserStory are distinct types.
            /// </summary>
            public static string DeleteStory => WebsiteUrl + "/app_api.php?application=phone&type=delete_story&access_token=";

            public static string UserStoriesPost => WebsiteUrl + "/app_api.php?application=phone&type=user_stories&access_token=";

            public static string StoryByIdPost => WebsiteUrl + "/app_api.php?application=phone&type=get_story_by_id&access_token=";

            /// <summary>
            /// story_views, while react_story below is the story reaction type.
            /// </summary>
            public static string StoryViewsPost => WebsiteUrl + "/app_api.php?application=phone&type=story_views&access_token=";

            public static string ReactStoryPost => WebsiteUrl + "/app_api.php?application=phone&type=react_story&access_token=";

            /// <summary>
            /// Same address as StoryByIdPost, as UserStories is of UserStoriesPost.
            /// </summary>
            public static string GetStoryById => WebsiteUrl + "/app_api.php?application=phone&type=get_story_by_id&access_token=";

            public static string CreateStoryView => WebsiteUrl + "/app_api.php?application=phone&type=create_story_view&access_token=";

            public static string UserStories => WebsiteUrl + "/app_api.php?application=phone&type=user_stories&access_token=";

            public static string DeleteUserStory => WebsiteUrl + "/app_api.php?application=phone&type=delete_user_story&access_token=";

            /// <summary>
            /// An alias evaluated on each read, not a copied string, so it follows SetPinPost.
            /// </summary>
            public static string AddPinPost => SetPinPost;

            /// <summary>
            /// Error texts placed among the endpoints; ErrorNetwork reads the same resource as
            /// ErrorNoInternet.
            /// </summary>
            internal static string ErrorNetwork => Android.App.Application.Context.GetText(Resource.String.Lbl_No_Internet);

            /// <summary>
            /// Reads Lbl_Please_login_try_again from resources each time; it returns text, not a
            /// list.
            /// </summary>
            internal static string ErrorList => Android.App.Application.Context.GetText(Resource.String.Lbl_Please_login_try_again);

            /// <summary>
            /// Settable with a default; CashFreeSandboxUrl and CashFreeSandboxUrlV2 read it on each
            /// access, so an assignment here redirects both.
            /// </summary>
            public static string SandboxUrl { get; set; } = "https://sandbox.cashfree.com/pg/";

            /// <summary>
            /// Feeds CashFreeLiveUrl, CashFreeLiveUrlV2 and GetAPI_Wallet_CashFree; its default
            /// ends in a slash, which the wallet path relies on to join cleanly.
            /// </summary>
            public static string ProductionUrl { get; set; } = "https://api.cashfree.com/pg/";

            /// <summary>
            /// Holds the payment service's payment-intents address, not a key value; settable, with
            /// that address as its default.
            /// </summary>
            public static string API_Stripe_Secret_Key { get; set; } = "https://api.stripe.com/v1/payment_intents";
        }
    }
}
