using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Pocks;
using GaldaLia.Classes.User;
using Stubs;
using Xunit;
using static GaldaLia.InitializeWoWonder;
using Global = GaldaLia.Requests.RequestsAsync.Global;

namespace GaldaLia.Tests
{
    public class GlobalTests
    {
        private const string Token = "token-1";
        private const string Key = Gate.ServerKey;
        /// <summary>
        /// The default answer: status 200 plus empty users, things and posts lists.
        /// </summary>
        private const string Ok = "{\"api_status\":200,\"users\":[],\"things\":[],\"posts\":[]}";

        /// <summary>
        /// Gate.Open clears the access token, so Token has to be set after it; the other way round,
        /// requests would carry no token.
        /// </summary>
        private static ApiServer Open(string json = Ok)
        {
            var server = Gate.Open();
            Current.AccessToken = Token;
            server.Answer(Gate.PathOf(ApiEndpoints.Endpoint), json);
            return server;
        }

        /// <summary>
        /// Builds a field name from the decoder with an empty first argument and the given id; the
        /// tests only compare it for equality.
        /// </summary>
        private static string D(int id) => ResourceStringDecoder.DecodeString("", id);

        /// <summary>
        /// Both the code and the type are checked before the result is handed back, so callers can
        /// read the fields of T directly.
        /// </summary>
        private static async Task<T> Answered<T>(Task<(int, object)> call)
        {
            var (code, result) = await call;
            Assert.Equal(200, code);
            return Assert.IsType<T>(result);
        }

        // The last request went to the endpoint with the access token appended, and its form holds these fields.
        private static void Sent(ApiServer server, string endpoint, params string[] fields)
        {
            // An endpoint text ends where the token is appended, so endpoint plus Token, parsed as
            // a URI, gives the full expected query; the recorded query must match it exactly, with
            // no extra or missing keys.
            var query = HttpUtility.ParseQueryString(new Uri(endpoint + Token).Query);
            Assert.Equal(Gate.PathOf(endpoint), server.Last.Path);
            Assert.Equal(query.AllKeys.ToDictionary(key => key, key => query[key]), server.Last.Query);
            // Fields are read as name and value pairs, and only the named ones are checked; an odd
            // count would index past the end of the array.
            for (var i = 0; i < fields.Length; i += 2)
                Assert.Equal(fields[i + 1], server.Last.Form[fields[i]]);
        }

        private static string File(string name)
        {
            // A fresh GUID folder for each file keeps the file name exactly as given, which the
            // upload assertions compare.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            System.IO.File.WriteAllText(path, "content of " + name);
            return path;
        }

        [Fact]
        public async Task UserData_ById_ByUsername_ManyUsers_GeneralData()
        {
            using var server = Open();

            // For user 7 the call asks for user data together with followers, following, liked
            // pages, joined groups and family in one request.
            await Answered<GetProfileUserObject>(Global.GetUserDataAsync("7"));
            Sent(server, ApiEndpoints.BriteRio_Endpoints_List, xx, Key, xy, BZ, BC, "user_data,followers,following,liked_pages,joined_groups,family", Ca, "7");
            await Answered<ListUsersObject>(Global.GetUserData());
            Sent(server, ApiEndpoints.GetUserDataUrl, "server_key", Key);
            await Answered<GetUserDataByUsernameObject>(Global.GetUserDataByUsernameAsync("ann"));
            Sent(server, ApiEndpoints.GetUserDataByUsername, D(61184), Key, D(63648), D(58677), D(61733), "ann");
            await Answered<GetProfileUserObject>(Global.GetManyUsersDataAsync("7,8"));
            Sent(server, ApiEndpoints.BriteRio_Endpoints_List, xx, Key, xy, BH, yx, "7,8", BI, BJ);
            // This answer reads its status from "status".
            server.Answer(Gate.PathOf(ApiEndpoints.GetManyUsersUrl), "{\"status\":200,\"users\":[{\"user_id\":\"2001\"},{\"user_id\":\"2002\"}]}");
            // The two users in the answer must come back as a list of two.
            Assert.Equal(2, (await Answered<GetManyUsersDataObject>(Global.GetManyUsers("2001,2002"))).Users.Count);
            Sent(server, ApiEndpoints.GetManyUsersUrl, "server_key", Key, "subs", "2001,2002");
            server.Answer(Gate.PathOf(ApiEndpoints.Endpoint), Ok);
            await Answered<ListUsersObject>(Global.FetchUsers("10", "20"));
            Sent(server, ApiEndpoints.UsersUrl, ResourceStringDecoder.DecodeString("5FEFD2C5DA3261DDF5D92F48", 58043), Key, ResourceStringDecoder.DecodeString("5F72254E5D3556", 58351), "10", ResourceStringDecoder.DecodeString("4D6C24404B31", 57436), "20");
            // The flags true and false become seen 1 and online_enabled 0, and offset 0 is sent.
            await Answered<GetGeneralDataObject>(Global.GetGeneralDataAsync(true, false, "device-1"));
            Sent(server, ApiEndpoints.GeneralData, "server_key", Key, "seen", "1", "online_enabled", "0", "device_id", "device-1", "offset", "0");
        }

        [Fact]
        public async Task FindingPeople_Suggestions_Friends_Community_Search_CommonThings()
        {
            using var server = Open();
            // FetchCommonThingsAsync at the end of this test takes its search key from this
            // setting, so its search_key must read music.
            AppSettings.LastCommonKey = "music";

            await Answered<SuggestionsUserObject>(Global.GetUserSuggestionsAsync("ann,bob"));
            Sent(server, ApiEndpoints.BriteRio_Endpoints_List, xx, Key, xy, Cu, Cv, "ann,bob");
            await Answered<RecommendedUsersObject>(Global.GetRecommendedUsersAsync("10", "5"));
            Sent(server, ApiEndpoints.Endpoint, "server_key", Key, "access_token", Token, "request", "7", "limit", "10", "offset", "5");
            await Answered<GetFriendsObject>(Global.GetFriends("a", "b", "c", "d", "e"));
            Sent(server, ApiEndpoints.GetFriends, "server_key", Key, "", "e");
            await Answered<MessageObject>(Global.GetFriendsAsync("7", followersOffset: "4"));
            // Only followersOffset is given, and the other fields fall back to fetch
            // followers,following, limit 35 and offset 0.
            Sent(server, ApiEndpoints.Endpoint, "request", "20", "user_id", "7", "fetch", "followers,following", "limit", "35", "offset", "0", "followers_offset", "4");
            await Answered<MessageObject>(Global.GetUsersFriendsAsync("7", "9", "3"));
            Assert.Equal(("GET", "friends/followers?access_token=" + Token, "9", "7"), (server.Last.Method, server.Last.Query["access_token"], server.Last.Query["user_profile_id"], server.Last.Query["userId"]));
            await Answered<FriendsBirthdayObject>(Global.GetFriendsBirthdayAsync());
            // The birthday call takes no argument and is told apart only by request 55.
            Sent(server, ApiEndpoints.Endpoint, "request", "55");
            await Answered<ChooseUserObject>(Global.GetCommunityAsync("7"));
            Sent(server, ApiEndpoints.BriteRio_Endpoints_List, xy, Cz, BC, "pages,groups,liked_pages", Ca, "7");
            await Answered<SearchObject>(Global.SearchAsync(new Dictionary<string, string> { ["search_key"] = "ann" }));
            Sent(server, ApiEndpoints.BriteRio_Endpoints_List, xx, Key, "search_key", "ann");
            await Answered<MessageObject>(Global.SearchOnSiteAsync(new Dictionary<string, string> { ["search_key"] = "ann" }));
            // SearchOnSiteAsync sends the server key under access_token and copies the dictionary
            // entries into the form.
            Sent(server, ApiEndpoints.SearchOnSiteUrl, "access_token", Key, "search_key", "ann");
            await Answered<FetchCommonThingsObject>(Global.FetchCommonThings());
            Sent(server, ApiEndpoints.GetRequestConfig, "hash", Key, "fetch", "common_things");
            await Answered<FetchAllCommonThings>(Global.FetchCommonThingsAsync("5", "10"));
            Sent(server, ApiEndpoints.Endpoint, "request", "3", "limit", "5", "offset", "10", "search_key", "music");
        }

        [Fact]
        public async Task Follows_FollowAUser_FollowRequests_AcceptOrDecline()
        {
            using var server = Open();

            await Answered<FollowUserObject>(Global.FollowUserAsync("7"));
            Sent(server, ApiEndpoints.BriteRio_Endpoints_List, xx, Key, xy, Cc, yx, "7");
            await Answered<MessageObject>(Global.Follow_User("7"));
            Sent(server, ApiEndpoints.Follows, D(62778), Key, D(58089), "7", D(60891), D(63268));
            await Answered<FollowUserObject>(Global.Follows_Request("7"));
            Sent(server, ApiEndpoints.FollowsRequest, D(57857), Key, D(58651), "7");
            // Accepting and declining go to the same endpoint, and the tests tell them apart by a
            // single form value.
            await Answered<FollowUserObject>(Global.FollowRequestActionAsync("7", true));
            Sent(server, ApiEndpoints.BriteRio_Endpoints_List, xx, Key, xy, BM, yx, "7", BN, BV);
            await Answered<FollowUserObject>(Global.FollowRequestActionAsync("7", false));
            Sent(server, ApiEndpoints.BriteRio_Endpoints_List, BN, BO);
        }

        [Fact]
        public async Task Blocks_BlockAUserAndTheAccount_ListBlockedUsers()
        {
            using var server = Open();

            await Answered<BlockUserObject>(Global.BlockUserAsync("7", true));
            // Here the block flag is sent as True, the text of the bool, while
            // BlockUserAccountAsync on the next line sends lowercase true.
            Sent(server, ApiEndpoints.BriteRio_Endpoints_List, xx, Key, xy, Cf, yx, "7", bO, "True");
            await Answered<BlockUserObject>(Global.BlockUserAccountAsync(true, "7"));
            Sent(server, ApiEndpoints.BlockUserUrl, "user_id", Key, "recipient_id", "7", "block", "true");
            await Answered<BlockedUsersObject>(Global.GetBlockedUsersAsync());
            Sent(server, ApiEndpoints.BriteRio_Endpoints_List, xx, Key, xy, Cr);
            await Answered<GetBlockedUsersObject>(Global.BlockedUser());
            Sent(server, ApiEndpoints.BlockedUsers, "server_key", Key);
        }

        [Fact]
        public async Task PokesAndGifts_Poke_ListAndRemovePokes_ListAndSendGifts()
        {
            using var server = Open();

            await Answered<MessageObject>(Global.CreatePokeAsync("7"));
            Sent(server, ApiEndpoints.Endpoint, "server_key", Key, "access_token", Token, "request", "1", "user_id", "7");
            // The pock calls send the server key as server_key together with a fixed s value that
            // names the action.
            await Answered<CreatePockObject>(Global.CreatePock("11"));
            Sent(server, ApiEndpoints.PocksApi, "server_key", Key, "s", "api_pock", "post_id", "11");
            await Answered<FetchPokeObject>(Global.FetchPokeAsync());
            Sent(server, ApiEndpoints.BriteRio_Endpoints_List, xx, Key, xy, Dg);
            await Answered<PokeObject>(Global.GetPokes());
            Sent(server, ApiEndpoints.Pokes, "server_key", Key, "method", "fetch_pokes");
            await Answered<DownloadInfoObject>(Global.ShowPocks("11"));
            Sent(server, ApiEndpoints.DownloadInfoApi, "server_key", Key, "post_id", "11");
            await Answered<MessageObject>(Global.RemovePokeAsync("3"));
            Sent(server, ApiEndpoints.Endpoint, "request", "6", "poke_id", "3");
            await Answered<MessageObject>(Global.FetchGiftAsync());
            // Called without arguments, FetchGiftAsync sends an empty type, limit 50 and offset 0.
            Sent(server, ApiEndpoints.Endpoint, "request", "6", "type", "", "limit", "50", "offset", "0");
            await Answered<MessageObject>(Global.SendGiftAsync("7", "2"));
            Sent(server, ApiEndpoints.Endpoint, "request", "8", "user_id", "7", "gift_id", "2");
            await Answered<GiftObject>(Global.Send_Gift("7", "2"));
            Sent(server, ApiEndpoints.Gift, "replay", Key, "type", "send", "user_id", "7", "gift_id", "2");

            // The status is the text success instead of a number, and Answered still requires
            // FetchPock to report code 200.
            server.Answer(Gate.PathOf(ApiEndpoints.FetchPocksApi), "{\"api_status\":\"success\"}");
            await Answered<FetchSessionsObject>(Global.FetchPock("11"));
            Sent(server, ApiEndpoints.FetchPocksApi, "server_key", Key, "s", "api_fetch_pock", "link_id", "11");
        }

        [Fact]
        public async Task SessionsAndSecurity_Sessions_TwoFactor_Code_Verification()
        {
            using var server = Open();
            // The one-argument UpdateTwoFactorAsync below takes its type from this setting, so the
            // form must read type sms with request 24.
            UserDetails.TwoFactorVerificationType = "sms";

            await Answered<MessageObject>(Global.GetSessionsAsync());
            Sent(server, ApiEndpoints.BackupZalnoriaAi, "server_key", Key, "access_token", Token);
            await Answered<MessageObject>(Global.DeleteSessionsAsync("5"));
            Sent(server, ApiEndpoints.BackupZalnoriaAi, "server_key", Key, "id", "5");
            await Answered<MessageObject>(Global.UpdateTwoFactorAsync("555"));
            Sent(server, ApiEndpoints.Endpoint, "request", "24", "type", "sms", "phone_number", "555");
            // With an explicit type and code, the call switches to request 94.
            await Answered<MessageObject>(Global.UpdateTwoFactorAsync("email", "1234"));
            Sent(server, ApiEndpoints.Endpoint, "request", "94", "type", "email", "code", "1234");
            await Answered<CodeObject>(Global.GetCodeFromEmail_OrSMS_AsyncResult("ann@example.com", "email"));
            Sent(server, ApiEndpoints.SendCodeUrl, "s", Key, "phone_number_or_email_key", "ann@example.com", "send_type", "email");
            // Each File call writes content of and the name, so the uploaded parts can be matched
            // by field, file name and text, in the order your_image then passport_image.
            await Answered<MessageObject>(Global.VerificationAsync("Ann", "me", File("me.png"), File("passport.png")));
            Sent(server, ApiEndpoints.Endpoint, "request", "32", "name", "Ann", "message", "me");
            Assert.Equal(new[] { ("your_image", "me.png", "content of me.png"), ("passport_image", "passport.png", "content of passport.png") },
                server.Last.Files.Select(file => (file.Field, file.FileName, System.Text.Encoding.UTF8.GetString(file.Content))));

            // The status here is a decoded text, and FetchSessions must still map it to code 200.
            server.Answer(Gate.PathOf(ApiEndpoints.SessionsUrl), "{\"api_status\":\"" + ResourceStringDecoder.DecodeString("B6ABB7CEAE6334", 61456) + "\"}");
            await Answered<FetchSessionsObject>(Global.FetchSessions());
            Sent(server, ApiEndpoints.SessionsUrl, ResourceStringDecoder.DecodeString("5FEFD2C5DA3261DDF5D92F48", 60060), Key, ResourceStringDecoder.DecodeString("4C655F0A", 62994), ResourceStringDecoder.DecodeString("4A68245F6534722B1B90A2DF9DCFFA", 58085));
        }

        [Fact]
        public async Task Profile_UpdateData_AvatarAndCover_Upload_BrowserAndLocation_AppVersion()
        {
            using var server = Open();

            // This call returns the raw answer body as a string, not a parsed object.
            Assert.Equal(Ok, await Answered<string>(Global.UpdateUserDataAsync(new Dictionary<string, string> { ["first_name"] = "Ann" })));
            Sent(server, ApiEndpoints.BriteRio_Endpoints_List, xx, Key, "first_name", "Ann");
            // A 400 answer with an errors object must come back as code 400 and an ErrorObject
            // carrying the error text; the default answer is restored right after.
            server.Answer(Gate.PathOf(ApiEndpoints.BriteRio_Endpoints_List), "{\"api_status\":400,\"errors\":{\"error_id\":\"6\",\"error_text\":\"Taken\"}}");
            var (refused, refusal) = await Global.UpdateUserDataAsync(new Dictionary<string, string> { ["username"] = "ann" });
            Assert.Equal((400, "Taken"), (refused, Assert.IsType<ErrorObject>(refusal).Errors.ErrorText));
            server.Answer(Gate.PathOf(ApiEndpoints.BriteRio_Endpoints_List), Ok);
            await Answered<SendUserResultObject>(Global.UpdateProfile("{}", "a.png", "s.png"));
            Sent(server, ApiEndpoints.UserUpdateProfilePhotoUrlApi, "server_key", Key, "options", "{}", "lastavatar", "a.png", "laststicker", "s.png");
            // Avatar and cover both upload under the same part name and keep the file's own name,
            // with type image/png for the .png.
            await Answered<UpdateUserAvatarAndCover>(Global.UpdateUserAvatarAsync(File("avatar.png")));
            Sent(server, ApiEndpoints.BriteRio_Endpoints_List, xx, Key, xy, Ck);
            Assert.Equal((Cl, "avatar.png", "image/png", "content of avatar.png"), server.Last.Files.Select(file => (file.Field, file.FileName, file.ContentType, System.Text.Encoding.UTF8.GetString(file.Content))).Single());
            await Answered<UpdateUserAvatarAndCover>(Global.UpdateUserCoverAsync(File("cover.jpg")));
            Sent(server, ApiEndpoints.BriteRio_Endpoints_List, xy, Co);
            Assert.Equal((Cl, "cover.jpg"), server.Last.Files.Select(file => (file.Field, file.FileName)).Single());
            await Answered<MessageObject>(Global.Upload(File("doc.pdf")));
            Sent(server, ApiEndpoints.Upload, "server_key", Key);
            // A .pdf goes up as the part named file with type application/pdf.
            Assert.Equal(("file", "doc.pdf", "application/pdf"), server.Last.Files.Select(file => (file.Field, file.FileName, file.ContentType)).Single());
            await Answered<MessageObject>(Global.UploadAsync(File("song.mp3")));
            Assert.Equal(("file", "song.mp3"), server.Last.Files.Select(file => (file.Field, file.FileName)).Single());
            await Answered<MessageObject>(Global.PostRequest("hello", "0", File("clip.mp4"), File("photo.png")));
            Sent(server, ApiEndpoints.PostRequestUrl, "access_token", Key, "text", "hello", "postPrivacy", "0");
            // The video part comes before the photos, which are numbered from postPhotos[0].
            Assert.Equal(new[] { ("video", "clip.mp4"), ("postPhotos[0]", "photo.png") }, server.Last.Files.Select(file => (file.Field, file.FileName)));
            Assert.Equal(Ok, await Answered<string>(Global.SetBrowserAsync()));
            // SetBrowserAsync, like UpdateUserDataAsync, hands back the answer body as text.
            Sent(server, ApiEndpoints.BriteRio_Endpoints_List, ev, "0", BD, "");
            await Answered<LastActivitiesObject>(Global.add_last_location_info("1.5", "2.5"));
            Sent(server, ApiEndpoints.LocationInfo, D(57611), Key, D(61786), "1.5", D(59948), "2.5");
            await Answered<MessageObject>(Global.GetAction("1.5", "2.5"));
            Sent(server, ApiEndpoints.ApiBaseUrl, "hash", Key, "type", "action", "lat", "1.5", "lng", "2.5");
            Assert.Equal(Ok, await Answered<string>(Global.LastDataAppVersion()));
            Sent(server, ApiEndpoints.GetSettingsConfig, "hash", Key);
        }

        [Fact]
        public async Task ActivitiesInvitationsReports_Activities_InvitationCodes_ReportsOfUsersAndPosts()
        {
            using var server = Open();

            await Answered<GetUserActivitiesObject>(Global.GetActivitiesAsync());
            Sent(server, ApiEndpoints.BriteRio_Endpoints_List, xx, Key, xy, Db, Cy, "25", de, "0");
            await Answered<PostsActivitiesFetch>(Global.GetMyActivitiesAsync("10", "3"));
            // The offset 3 is also sent as both after_post_id and before_post_id.
            Sent(server, ApiEndpoints.Endpoint, "request", "42", "limit", "10", "offset", "3", "after_post_id", "3", "before_post_id", "3");
            await Answered<CreateInvitationCodeObject>(Global.CreateInvitationCodeAsync());
            Sent(server, ApiEndpoints.ApiUrl, "user_id", Key, "type", "create_new_code");
            await Answered<MessageObject>(Global.InvitationAsync());
            Sent(server, ApiEndpoints.Endpoint, "server_key", Key, "request", "33");
            // From here on the shared path answers with a message field, which the report calls
            // below parse.
            server.Answer(Gate.PathOf(ApiEndpoints.Endpoint), "{\"api_status\":200,\"message\":\"Reported\"}");
            await Answered<MessageObject>(Global.ReportUserAsync("7", "spam"));
            Sent(server, ApiEndpoints.Endpoint, "request", "50", "user_id", "7", "text", "spam");
            await Answered<FetchCommonThingsObject>(Global.User_Report("7", "spam"));
            Sent(server, ApiEndpoints.ReportUser, "server_key", Key, "user_id", "7", "text", "spam");
            await Answered<MessageObject>(Global.Report("7"));
            // Report sends the fixed reason Report along with the user id.
            Sent(server, ApiEndpoints.ReportUrl, "access_token", Key, "reason", "Report", "user_id", "7");
            await Answered<MessageObject>(Global.ReportPost_AsyncResult("11", "spam"));
            Sent(server, ApiEndpoints.ApiUrl, "s", Key, "type", D(62593), "id", "11", "text", "spam");
            await Answered<MessageObject>(Global.ReportPost_Api(new Dictionary<string, string> { ["post_id"] = "11" }));
            Sent(server, ApiEndpoints.ReportPostUrl, "s", Key, "post_id", "11");
        }

        [Fact]
        public async Task WalletAndPro_TopUp_SendMoney_Withdraw_SetPro()
        {
            using var server = Open();

            await Answered<MessageObject>(Global.TopUpWalletAsync("7", "10"));
            // The wallet and pro calls share one endpoint and differ by request number: 13 for
            // top-up, 12 for sending money, 35 for withdrawal and 29 for pro.
            Sent(server, ApiEndpoints.Endpoint, "server_key", Key, "access_token", Token, "request", "13", "user_id", "7", "amount", "10");
            await Answered<MessageObject>(Global.SendMoneyWalletAsync("8", "5"));
            Sent(server, ApiEndpoints.Endpoint, "request", "12", "user_id", "8", "amount", "5");
            // WithdrawAsync copies its dictionary entries, here amount and paypal_email, into the
            // form.
            await Answered<PostsActivitiesFetch>(Global.WithdrawAsync(new Dictionary<string, string> { ["amount"] = "10", ["paypal_email"] = "ann@example.com" }));
            Sent(server, ApiEndpoints.Endpoint, "server_key", Key, "request", "35", "amount", "10", "paypal_email", "ann@example.com");
            await Answered<MessageObject>(Global.SetProAsync("2"));
            Sent(server, ApiEndpoints.Endpoint, "request", "29", "pro_type", "2");
        }

        [Fact]
        public async Task GroupAndPageHelpers_JoinRequests_Admins_Page_Family_Messages_Notify_Download_UrlType()
        {
            using var server = Open();

            // The join answer uses status instead of api_status, and its text field must come back
            // as sent.
            server.Answer(Gate.PathOf(ApiEndpoints.RequestJoinGroupUrl), "{\"status\":200,\"text\":\"sent\"}");
            Assert.Equal("sent", (await Answered<UserContactsObject>(Global.Send_Request_Join_Group("page", "join", "7"))).Text);
            // The call type travels in the query and the access token in the form, and the role
            // member is sent though no role was passed.
            Assert.Equal((Gate.PathOf(ApiEndpoints.RequestJoinGroupUrl), "request_join_group", Token, "page", "join", "7", "member"),
                (server.Last.Path, server.Last.Query["type"], server.Last.Form["access_token"], server.Last.Form["page_name"], server.Last.Form["request_type"], server.Last.Form["user"], server.Last.Form["role"]));
            server.Answer(Gate.PathOf(ApiEndpoints.Endpoint), Ok);
            await Answered<InvitationObject>(Global.Send_Request_Join_Group_v2());
            Sent(server, ApiEndpoints.InvitationUrl, "access_token", Key, "join_new_request", "submit");
            await Answered<GetCommunityObject>(Global.AddGroupAdmins("3", "7,8"));
            Sent(server, ApiEndpoints.AddGroupAdmins, "server_key", Key, "group_id", "3", "user_id", "7,8");
            await Answered<MessageObject>(Global.AddCustomPage("about", "About us"));
            Sent(server, ApiEndpoints.AddCustomPage, "server_key", Key, "page_name", "about", "page_title", "About us");
            await Answered<MessageObject>(Global.AddToFamilyAsync("7", "brother"));
            Sent(server, ApiEndpoints.Endpoint, "server_key", Key, "request", "19", "type", "brother", "user_id", "7");
            await Answered<MessageObject>(Global.GetMessageAsync("5"));
            Sent(server, ApiEndpoints.GetMessageUrl, "user_id", Key, "message_id", "5");
            await Answered<CodeObject>(Global.SetMessageAsync("7"));
            Sent(server, ApiEndpoints.SetMessageUrl, "user_id", Key, "recipient_id", "7");
            await Answered<MessageObject>(Global.SetReactionAsync("11", "like"));
            Sent(server, ApiEndpoints.ApiBaseUrl, "user_id", Key, "action", "reaction", "post_id", "11", "reaction", "like");
            await Answered<MessageObject>(Global.StopNotifyAsync("7"));
            Sent(server, ApiEndpoints.Endpoint, "request", "52", "user_id", "7");
            await Answered<MessageObject>(Global.DownloadInfoAsync("all"));
            Sent(server, ApiEndpoints.Endpoint, "request", "34", "data", "all");
            await Answered<TypeUrlObject>(Global.CheckTypeUrlAsync("https://example.com/ann"));
            Sent(server, ApiEndpoints.CheckUrlTypeUrl, "user_id", Key, "url", "https://example.com/ann");
        }

        // One request of each of the files' ways, with the code of its refusal.
        private static IEnumerable<(int Refusal, Task<(int, object)> Request)> Requests()
        {
            // Each yield builds its task only when the loop reaches it, so every call starts after
            // the test's setup, such as Gate.Shut, and runs on its own in turn.
            yield return (404, Global.GetUserDataAsync("7"));
            yield return (404, Global.GetGeneralDataAsync(true, true, "device-1"));
            yield return (404, Global.BlockedUser());
            yield return (404, Global.GetFriends("a", "b", "c", "d", "e"));
            yield return (404, Global.SearchOnSiteAsync(new Dictionary<string, string>()));
            yield return (404, Global.Follow_User("7"));
            yield return (404, Global.GetUserData());
            yield return (404, Global.GetUserDataByUsernameAsync("ann"));
            yield return (404, Global.ReportPost_AsyncResult("11", "spam"));
            yield return (404, Global.GetAction("1", "2"));
            yield return (404, Global.AddCustomPage("about", "About us"));
            yield return (404, Global.CheckTypeUrlAsync("https://example.com"));
            yield return (404, Global.CreatePock("11"));
            yield return (404, Global.GetPokes());
            yield return (404, Global.FetchSessions());
            yield return (404, Global.Send_Request_Join_Group("page", "join", "7"));
            yield return (404, Global.SetMessageAsync("7"));
            // CreatePokeAsync is the one call here whose refusal code is 400, not 404.
            yield return (400, Global.CreatePokeAsync("7"));
        }

        [Fact]
        public async Task ErrorAnswer_GivesTheErrorObject()
        {
            // api_status is given as the string 400, and every call must still report code 400 and
            // an ErrorObject whose text is Nope.
            using var server = Open("{\"api_status\":\"400\",\"errors\":{\"error_id\":\"1\",\"error_text\":\"Nope\"}}");

            foreach (var (_, request) in Requests())
            {
                var (code, result) = await request;
                Assert.Equal((400, "Nope"), (code, Assert.IsType<ErrorObject>(result).Errors.ErrorText));
            }
        }

        [Fact]
        public async Task GateShut_GivesTheRefusalAndSendsNothing()
        {
            using var server = Open();
            // Shutting the gate after Open leaves the server running, so the empty request log
            // shows that the calls were refused before anything was sent.
            Gate.Shut();

            foreach (var (refusal, request) in Requests())
            {
                var (code, result) = await request;
                Assert.Equal(refusal, code);
                // A refused call gives a string as its result, not an ErrorObject.
                Assert.IsType<string>(result);
            }

            Assert.Empty(server.Requests);
        }
    }
}
