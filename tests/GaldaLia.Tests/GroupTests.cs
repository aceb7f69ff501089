/*
 * Runs the group and group chat request methods against a stub server opened through Gate,
 * checking the status, the parsed result type and the exact path, query and form fields each call
 * sends. Open must run first in every test: it signs in with Token, seeds a current user with id
 * 42, writes the photo file that upload calls read and registers the stubbed answer. Sent and
 * HasPhoto then inspect server.Last, so each call has to be awaited and checked before the next
 * one is made. The error test reuses the Requests and RequestsThatThrowWhenShut lists to show that
 * every method maps an error body to ErrorObject and that none of them sends anything once the
 * gate is shut.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Group;
using GaldaLia.Classes.GroupChat;
using GaldaLia.Requests;
using Stubs;
using Xunit;
using static GaldaLia.InitializeWoWonder;

namespace GaldaLia.Tests
{
    /// <summary>
    /// The tests share static state (session token, user list, photo file and Gate), so each test
    /// calls Open afresh instead of relying on what an earlier test left behind.
    /// </summary>
    public class GroupTests
    {
        /// <summary>
        /// Open places this in the current session, and Sent expects it wherever an endpoint URL
        /// carries an empty query value; the inline tests also list it as an expected form value.
        /// </summary>
        internal const string Token = "user-access-token";
        /// <summary>
        /// Open writes these bytes to PhotoPath, and HasPhoto compares each uploaded file's content
        /// against this array, so upload calls must send the file byte for byte.
        /// </summary>
        internal static readonly byte[] Photo = { 137, 80, 78, 71 };
        /// <summary>
        /// The name is fixed under the gate's temp folder, so every test overwrites the same file
        /// before any upload reads it.
        /// </summary>
        internal static readonly string PhotoPath = Path.Combine(Gate.TempFolder, "galdalia-group-photo.png");

        /// <summary>
        /// The trailing empty access_token value makes Sent expect Token in that query parameter;
        /// for example, Inline("my_groups") requires last.Query["access_token"] to equal Token.
        /// </summary>
        internal static string Inline(string type) => WebsiteUrl + "/app_api.php?application=phone&type=" + type + "&access_token=";

        /// <summary>
        /// Field names are looked up through ResourceStringDecoder by number, so the expected names
        /// come from the same lookup rather than being written out here.
        /// </summary>
        internal static string Hidden(int id) => ResourceStringDecoder.DecodeString("", id);

        /// <summary>
        /// Opens the gate as a signed-in user and answers the group endpoints' path with the given JSON.
        /// </summary>
        internal static ApiServer Open(string json = "{\"api_status\":200}", int status = 200)
        {
            // Gate.Open supplies the stub server, and the using declaration in each test disposes
            // it when the test ends.
            var server = Gate.Open();
            // Sign-in state is set before any request is built, because the request methods read
            // it when they run.
            Current.AccessToken = Token;
            // This replaces any user list left by an earlier test with a single user whose id is
            // 42.
            ListUtils.MyUserInfoList = new List<UserDataObject> { new UserDataObject { UserId = "42" } };
            // The file is written before any request, so CreateGroup_Async,
            // CreateGroupWithImage_Async and the group chat calls can read PhotoPath.
            File.WriteAllBytes(PhotoPath, Photo);
            // The answer is registered by path only through Gate.PathOf, so the query string plays
            // no part in matching it.
            server.Answer(Gate.PathOf(ApiEndpoints.GroupChatUrl), json, status);
            return server;
        }

        /// <summary>
        /// Awaits a request, checks it came back (200, T) and that it went to the endpoint with these form fields (name, value, …).
        /// </summary>
        internal static async Task<RecordedRequest> Sent<T>(ApiServer server, Task<(int, object)> call, string endpoint, params string[] form)
        {
            // Awaiting here means the request has completed, so server.Last below is the request
            // this call made.
            var (code, result) = await call;

            Assert.Equal(200, code);
            Assert.IsType<T>(result);
            var last = server.Last;
            Assert.Equal(Gate.PathOf(endpoint), last.Path);
            // Every query key in the expected endpoint must be present with the same value, except
            // that an empty expected value must have been filled with Token.
            var query = HttpUtility.ParseQueryString(new Uri(endpoint).Query);
            foreach (string key in query)
                Assert.Equal(query[key] == "" ? Token : query[key], last.Query[key]);
            // form holds name/value pairs, with form[0] a field name and form[1] its value, so an
            // odd count throws IndexOutOfRangeException on the last name. Only the listed fields
            // are checked; extra fields are allowed.
            for (var i = 0; i < form.Length; i += 2)
                Assert.Equal(form[i + 1], last.Form[form[i]]);
            return last;
        }

        internal static void HasPhoto(RecordedRequest request, string field)
        {
            // Single throws unless exactly one file was uploaded, so a request with zero or two
            // files fails here.
            Assert.Equal(field, request.Files.Single().Field);
            Assert.Equal(Photo, request.Files.Single().Content);
        }

        [Fact]
        public async Task Groups_CreateEditDeleteAndReadOne()
        {
            using var server = Open();
            // The server key from Gate is expected under different field names, such as
            // access_token, type or user_id, depending on the endpoint the method posts to.
            var sk = Gate.ServerKey;

            await Sent<CreateGroupObject>(server, RequestsAsync.Group.CreateGroupAsync("cats", "Cats", "3", "about", "1"), ApiEndpoints.CreateGroup, "access_token", sk, "group_name", "cats", "group_title", "Cats", "category", "3", "about", "about", "privacy", "1");
            // CreateGroup_Async and CreateGroupWithImage_Async return MessageObject rather than
            // CreateGroupObject, and each must send PhotoPath's bytes as its single file under
            // img.
            HasPhoto(await Sent<MessageObject>(server, RequestsAsync.Group.CreateGroup_Async("cats", PhotoPath), ApiEndpoints.CreateGroup, "type", sk, "group_name", "cats"), "img");
            HasPhoto(await Sent<MessageObject>(server, RequestsAsync.Group.CreateGroupWithImage_Async("dogs", PhotoPath), ApiEndpoints.CreateGroup, "type", sk, "group_name", "dogs"), "img");
            // The dictionary entries are posted as form fields alongside the server key and the
            // group id "7"; the names of those two fields come from Hidden.
            await Sent<MessageObject>(server, RequestsAsync.Group.PostGroupFormAsync(new Dictionary<string, string> { ["group_title"] = "Cats!" }, "7"), ApiEndpoints.UpdateGroupDataUrl, "group_title", "Cats!", Hidden(61183), sk, Hidden(61606), "7");
            await Sent<MessageObject>(server, RequestsAsync.Group.DeleteGroupAsync("7", "bye"), ApiEndpoints.DeleteGroupUrl, "access_token", sk, "group_id", "7", "text", "bye");
            // Delete_Group_Async returns CodeObject and must send the given user id, 42, under
            // user_id.
            await Sent<CodeObject>(server, RequestsAsync.Group.Delete_Group_Async("7", "42"), ApiEndpoints.DeleteGroupUrl, "type", sk, "group_id", "7", "user_id", "42");
            await Sent<GetGroupDataObject>(server, RequestsAsync.Group.GetGroupDataAsync("7"), ApiEndpoints.GetGroupDataUrl, "access_token", sk, "group_id", "7");
        }

        [Fact]
        public async Task FindingGroups_MineJoinedRecommendedByCategoryAndSearch()
        {
            using var server = Open();
            var sk = Gate.ServerKey;

            // The inline endpoints expect Token both in the URL query and in the access_token form
            // field, while the other endpoints carry the server key instead.
            await Sent<GetAllGroupsObject>(server, RequestsAsync.Group.GetMyGroupsAsync("5", "10"), Inline("my_groups"), "access_token", Token, "offset", "5", "limit", "10");
            await Sent<GetAllGroupsObject>(server, RequestsAsync.Group.GetJoinedGroupsAsync("42", "5", "10"), Inline("joined_groups"), "access_token", Token, "user_id", "42", "offset", "5");
            await Sent<GetAllGroupsObject>(server, RequestsAsync.Group.GetRecommendedGroupsAsync("10", "5"), Inline("get_groups"), "access_token", Token, "limit", "10", "offset", "5");
            // Category listing must send type category together with the category id; the limit
            // and offset arguments are passed but are not among the checked fields.
            await Sent<ListGroupsObject>(server, RequestsAsync.Group.GetGroupsByCategoryAsync("3", "10", "5"), ApiEndpoints.GetGroupsByCategoryApi, "server_key", sk, "type", "category", "category", "3");
            await Sent<ListGroupsObject>(server, RequestsAsync.Group.JoinGroupSearchAsync("cats", "5"), ApiEndpoints.GroupSearchUrl, "user_id", sk, "keyword", "cats", "offset", "5");
        }

        [Fact]
        public async Task Membership_JoinLeaveMembersRequestsCodeAndReport()
        {
            using var server = Open();
            var sk = Gate.ServerKey;

            await Sent<JoinGroupObject>(server, RequestsAsync.Group.JoinGroupAsync("7"), ApiEndpoints.JoinGroupUrl, "user_id", sk, "group_id", "7");
            await Sent<MessageObject>(server, RequestsAsync.Group.LeaveGroupAsync("7", "leave"), ApiEndpoints.LeaveGroupUrl, "user_id", sk, "group_id", "7", "type", "leave");
            await Sent<GetGroupMembersObject>(server, RequestsAsync.Group.GetGroupMembersAsync("7", "10", "5"), ApiEndpoints.GetGroupMembersApi, "server_key", sk, "group_id", "7", "limit", "10");
            // The field names here are looked up through Hidden, so both the looked-up names and
            // the values "7" and "10" must match.
            await Sent<GetGroupMembersObject>(server, RequestsAsync.Group.GroupMembers("7", "10"), ApiEndpoints.GroupMembersUrl, Hidden(58153), sk, Hidden(59927), Hidden(63371), Hidden(61739), "7", Hidden(59401), "10");
            await Sent<GetGroupMembersObject>(server, RequestsAsync.Group.GroupMembersByCategory("7", "3", "5"), ApiEndpoints.GroupMembersUrl, Hidden(63241), sk, Hidden(57344), Hidden(63159), Hidden(61635), "7", Hidden(57669), "3");
            await Sent<GetGroupMembersObject>(server, RequestsAsync.Group.GetGroupAdminsOnly("7"), ApiEndpoints.GroupAdminsUrl, Hidden(57439), sk, Hidden(61367), "7");
            // Passing true must yield the type "pending"; the false variant appears only in the
            // error test.
            await Sent<GetGroupJoinRequestsObject>(server, RequestsAsync.Group.GetGroupJoinRequests("7", "10", true), ApiEndpoints.GetPendingGroupMembers, "user_id", sk, "group_id", "7", "type", "pending");
            await Sent<GetGroupJoinRequestsObject>(server, RequestsAsync.Group.GetGroupJoinRequestsToJoinAsync("7", "10", "5"), ApiEndpoints.GetGroupJoinRequestsApi, "server_key", sk, "type", "get", "group_id", "7");
            await Sent<MessageObject>(server, RequestsAsync.Group.AcceptOrRejectJoinRequest("9", "accept"), ApiEndpoints.AcceptOrRejectGroupJoinRequest, "user_id", sk, "request_id", "9", "action", "accept");
            await Sent<CodeObject>(server, RequestsAsync.Group.SendGroupCodeRequest("7", "1234"), ApiEndpoints.GroupCodeRequest, "user_id", sk, "group_id", "7", "value", "1234");
            await Sent<MessageObject>(server, RequestsAsync.Group.ReportGroupAsync("7", "spam"), Inline("report_group"), "access_token", Token, "group_id", "7", "text", "spam");
        }

        /// <summary>
        /// Every request of Group and GroupChat that answers with a result (those that throw when the gate is shut follow).
        /// </summary>
        private static IEnumerable<Func<Task<(int, object)>>> Requests() => new Func<Task<(int, object)>>[]
        {
            () => RequestsAsync.Group.CreateGroupAsync("cats", "Cats", "3", "about", "1"),
            () => RequestsAsync.Group.CreateGroup_Async("cats", PhotoPath),
            () => RequestsAsync.Group.CreateGroupWithImage_Async("cats", PhotoPath),
            () => RequestsAsync.Group.PostGroupFormAsync(new Dictionary<string, string>(), "7"),
            () => RequestsAsync.Group.DeleteGroupAsync("7", "bye"),
            () => RequestsAsync.Group.Delete_Group_Async("7", "42"),
            () => RequestsAsync.Group.GetGroupDataAsync("7"),
            () => RequestsAsync.Group.GetMyGroupsAsync("5", "10"),
            () => RequestsAsync.Group.GetJoinedGroupsAsync("42", "5", "10"),
            () => RequestsAsync.Group.GetRecommendedGroupsAsync("10", "5"),
            () => RequestsAsync.Group.GetGroupsByCategoryAsync("3", "10", "5"),
            () => RequestsAsync.Group.JoinGroupSearchAsync("cats", "5"),
            () => RequestsAsync.Group.JoinGroupAsync("7"),
            () => RequestsAsync.Group.LeaveGroupAsync("7", "leave"),
            () => RequestsAsync.Group.GetGroupMembersAsync("7", "10", "5"),
            () => RequestsAsync.Group.GroupMembers("7", "10"),
            () => RequestsAsync.Group.GroupMembersByCategory("7", "3", "5"),
            () => RequestsAsync.Group.GetGroupAdminsOnly("7"),
            () => RequestsAsync.Group.GetGroupJoinRequestsToJoinAsync("7", "10", "5"),
            () => RequestsAsync.Group.ReportGroupAsync("7", "spam"),
            () => RequestsAsync.GroupChat.CreateGroupChatAsync("friends", "1,2", PhotoPath),
            () => RequestsAsync.GroupChat.CreateGroupChat_Expression("5", "1,2", PhotoPath),
            () => RequestsAsync.GroupChat.Create_Group("friends", "Friends"),
            () => RequestsAsync.GroupChat.Create_Group_Photo("5"),
            () => RequestsAsync.GroupChat.EditGroupChatAsync("5", "pals", PhotoPath),
            () => RequestsAsync.GroupChat.DeleteGroupChatAsync("5"),
            () => RequestsAsync.GroupChat.ExitGroupChatAsync("5"),
            () => RequestsAsync.GroupChat.AddOrRemoveUserToGroupAsync("5", "3", "add"),
            () => RequestsAsync.GroupChat.AddOrRemoveUserToGroupAsync("5", "3"),
            () => RequestsAsync.GroupChat.AddOrRemoveUserToGroupChat_Expression("add_user", "5", "3"),
            () => RequestsAsync.GroupChat.Join_Or_Leave_GroupChat_Expression("5"),
            () => RequestsAsync.GroupChat.AcceptGroupChatRequestAsync("5"),
            () => RequestsAsync.GroupChat.RejectGroupChatRequestAsync("5"),
            () => RequestsAsync.GroupChat.GetGroupChatListAsync("10", "5"),
            () => RequestsAsync.GroupChat.GetGroupByIdAsync("5"),
            () => RequestsAsync.GroupChat.FetchGroupInfoByID("5"),
            () => RequestsAsync.GroupChat.FetchGroupChatMessagesAsync("5"),
            () => RequestsAsync.GroupChat.GetGroupMessages("5", "0", "0", "0"),
            () => RequestsAsync.GroupChat.FetchMessagesByIdAsync("5", "77"),
            () => RequestsAsync.GroupChat.GetGroupMessagesByID("5", "0"),
            () => RequestsAsync.GroupChat.Send_MessageToGroupChatAsync("5", "h1", "hi"),
        };

        /// <summary>
        /// These requests return a result while the gate is open but throw once it is shut, so the
        /// error test awaits them with Assert.ThrowsAsync instead of checking for 404.
        /// </summary>
        private static IEnumerable<Func<Task<(int, object)>>> RequestsThatThrowWhenShut() => new Func<Task<(int, object)>>[]
        {
            () => RequestsAsync.Group.GetGroupJoinRequests("7", "10", false),
            () => RequestsAsync.Group.AcceptOrRejectJoinRequest("9", "reject"),
            () => RequestsAsync.Group.SendGroupCodeRequest("7", "1234"),
            () => RequestsAsync.GroupChat.SenGroupdMessageAsync("5", "hi", "", "", "", "", "", "", "", ""),
        };

        [Fact]
        public async Task Errors_AnErrorAnswerGives400AndNoLicenceSendsNothing()
        {
            // Both the body's api_status (the string "400") and the HTTP status are 400, and every
            // method in both lists must turn this into an ErrorObject carrying the error_text.
            using var server = Open("{\"api_status\":\"400\",\"errors\":{\"error_id\":\"4\",\"error_text\":\"No group\"}}", 400);
            foreach (var call in Requests().Concat(RequestsThatThrowWhenShut()))
            {
                var (code, result) = await call();
                Assert.Equal(400, code);
                Assert.Equal("No group", Assert.IsType<ErrorObject>(result).Errors.ErrorText);
            }

            // The count taken after Gate.Shut must stay unchanged through both loops, which shows
            // that no method reached the server.
            Gate.Shut();
            var sent = server.Requests.Count;
            foreach (var call in Requests())
                Assert.Equal(404, (await call()).Item1);
            foreach (var call in RequestsThatThrowWhenShut())
                await Assert.ThrowsAsync<Exception>(call);
            Assert.Equal(sent, server.Requests.Count);
        }
    }
}
