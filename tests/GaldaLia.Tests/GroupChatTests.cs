/*
 * Drives each group-chat request method against the local test server from Open() and checks what
 * went over the wire. Each line awaits one RequestsAsync.GroupChat call and passes it to Sent<T>
 * with the expected response type, the endpoint, and alternating field names and expected values.
 * HasPhoto then checks a named upload field on the calls that carry PhotoPath. Open, Sent,
 * HasPhoto, PhotoPath, Token and Hidden come from the statically imported GroupTests, and sk, the
 * gate's server key, is reused as an expected value throughout.
 */
using System.Threading.Tasks;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.GroupChat;
using GaldaLia.Requests;
using Xunit;
using static GaldaLia.InitializeWoWonder;
using static GaldaLia.Tests.GroupTests;

namespace GaldaLia.Tests
{
    public class GroupChatTests
    {
        [Fact]
        public async Task GroupChats_CreateEditDeleteExitUsersInvitationsListAndOne()
        {
            // The server is disposed when the method ends, so every call below runs inside this
            // scope.
            using var server = Open();
            var sk = Gate.ServerKey;

            // The two create paths differ by endpoint and field names: this one sends the member
            // list under lng_id with the token in s, the next uses access_token and gid, and both
            // expect the photo under avatar.
            HasPhoto(await Sent<CreateGroupChatObject>(server, RequestsAsync.GroupChat.CreateGroupChatAsync("friends", "1,2", PhotoPath), ApiEndpoints.GroupChatUrl, "user_id", sk, "s", Token, "group_name", "friends", "lng_id", "1,2"), "avatar");
            HasPhoto(await Sent<CreateGroupChatObject>(server, RequestsAsync.GroupChat.CreateGroupChat_Expression("5", "1,2", PhotoPath), ApiEndpoints.GroupChatUrl, "access_token", sk, "type", "create_group", "gid", "5", "user_id", "1,2"), "avatar");
            await Sent<GroupListObject>(server, RequestsAsync.GroupChat.Create_Group("friends", "Friends"), ApiEndpoints.GroupChat, "user_id", sk, "group_name", "friends", "group_title", "Friends");
            await Sent<MessageObject>(server, RequestsAsync.GroupChat.Create_Group_Photo("5"), ApiEndpoints.GroupChat, "user_id", sk, "group_id", "5");
            // Editing expects the photo under userfile, not under avatar as the create calls do.
            HasPhoto(await Sent<CreateGroupChatObject>(server, RequestsAsync.GroupChat.EditGroupChatAsync("5", "pals", PhotoPath), ApiEndpoints.GroupChatUrl, "server_key", sk, "type", "api_edit_group_chat", "group_id", "5", "group_name", "pals"), "userfile");
            await Sent<MessageObject>(server, RequestsAsync.GroupChat.DeleteGroupChatAsync("5"), ApiEndpoints.GroupChat, "user_id", sk, "server_key", sk, "group_id", "5");
            await Sent<MessageObject>(server, RequestsAsync.GroupChat.ExitGroupChatAsync("5"), ApiEndpoints.LeaveGroupChatUrl, "user_id", sk, "server_key", sk, "group_id", "5");
            // The three-argument overload posts to ApiEndpoints.GroupChat with the user under
            // parts and the action under type; the two-argument overload on the next line goes to
            // GroupChatUrl and names the user under remove.
            await Sent<MessageObject>(server, RequestsAsync.GroupChat.AddOrRemoveUserToGroupAsync("5", "3", "add"), ApiEndpoints.GroupChat, "user_id", sk, "parts", "3", "group_id", "5", "type", "add");
            await Sent<AddOrRemoveUserToGroupObject>(server, RequestsAsync.GroupChat.AddOrRemoveUserToGroupAsync("5", "3"), ApiEndpoints.GroupChatUrl, "user_id", sk, "s", Token, "group_id", "5", "remove", "3");
            await Sent<AddOrRemoveUserToGroupObject>(server, RequestsAsync.GroupChat.AddOrRemoveUserToGroupChat_Expression("add_user", "5", "3"), ApiEndpoints.GroupChatUrl, "access_token", sk, "type", "add_user", "gid", "5", "user_id", "3");
            await Sent<AddOrRemoveUserToGroupObject>(server, RequestsAsync.GroupChat.Join_Or_Leave_GroupChat_Expression("5"), ApiEndpoints.GroupChatUrl, "access_token", sk, "type", "join_requests", "gid", "5");
            // Accept and reject share the endpoint and the first and last fields; the names and
            // values in between come from Hidden ids and differ between the two calls.
            await Sent<MessageObject>(server, RequestsAsync.GroupChat.AcceptGroupChatRequestAsync("5"), ApiEndpoints.GroupChat, Hidden(62805), sk, Hidden(62525), Hidden(57478), Hidden(63701), "5");
            await Sent<MessageObject>(server, RequestsAsync.GroupChat.RejectGroupChatRequestAsync("5"), ApiEndpoints.GroupChat, Hidden(62805), sk, Hidden(59841), Hidden(37561), Hidden(63701), "5");
            await Sent<GroupListObject>(server, RequestsAsync.GroupChat.GetGroupChatListAsync("10", "5"), ApiEndpoints.GroupChatUrl, "server_key", sk, "type", "api_fetch_groups", "limit", "10", "offset", "5");
            // Fetching by id targets a full URL that already carries its query string, expects
            // user_id 42 and the id as before_last_group_id, and the next line requires the
            // recorded method to be GET.
            var byId = await Sent<MessageObject>(server, RequestsAsync.GroupChat.GetGroupByIdAsync("5"), WebsiteUrl + "/app_api.php?application=phone&type=group_chat_data", "user_id", "42", "before_last_group_id", "5");
            Assert.Equal("GET", byId.Method);
            await Sent<GroupChatByIdObject>(server, RequestsAsync.GroupChat.FetchGroupInfoByID("5"), ApiEndpoints.GroupChatUrl, "server_key", sk, "type", "get_group_chat", "group_id", "5");
        }

        [Fact]
        public async Task GroupChatMessages_FetchFetchByIdAndSendTextAndFile()
        {
            using var server = Open();
            var sk = Gate.ServerKey;

            // The message fetches all hit GroupChatUrl and differ only by the type value and the
            // paging fields, here before 90, after 80 and limit 20.
            await Sent<GroupMessagesObject>(server, RequestsAsync.GroupChat.FetchGroupChatMessagesAsync("5", "90", "80", "20"), ApiEndpoints.GroupChatUrl, "server_key", sk, "type", "api_fetch_group_messages", "group_id", "5", "before_message_id", "90", "after_message_id", "80", "limit", "20");
            await Sent<GroupMessagesObject>(server, RequestsAsync.GroupChat.GetGroupMessages("5", "10", "80", "90"), ApiEndpoints.GroupChatUrl, "server_key", sk, "type", "get_group_messages", "group_id", "5", "offset", "10", "after_post_id", "80", "before_post_id", "90");
            await Sent<GroupMessagesObject>(server, RequestsAsync.GroupChat.FetchMessagesByIdAsync("5", "77"), ApiEndpoints.GroupChatUrl, "server_key", sk, "type", "api_refresh_group_messages", "group_id", "5", "message_id", "77");
            await Sent<GroupMessagesByIdObject>(server, RequestsAsync.GroupChat.GetGroupMessagesByID("5", "80"), ApiEndpoints.GroupChatUrl, "server_key", sk, "type", "get_group_chat_list", "group_id", "5", "after_thread_id", "80");
            // SenGroupdMessageAsync takes ten strings; empty strings fill the unused slots, and
            // reply id 66 is still expected in the form.
            await Sent<GroupSendMessageObject>(server, RequestsAsync.GroupChat.SenGroupdMessageAsync("5", "hi", "text", "", "66", "", "", "", "", ""), ApiEndpoints.ApiPageSend, "app_platform", sk, "type", "sendMessage", "group_id", "5", "text", "hi", "media_type", "text", "reply_id", "66");
            // Adding PhotoPath as an eleventh argument turns this into an upload under file, and
            // the expected fields no longer list type or media_type.
            HasPhoto(await Sent<GroupSendMessageObject>(server, RequestsAsync.GroupChat.SenGroupdMessageAsync("5", "look", "", "", "66", "", "", "", "", "", PhotoPath), ApiEndpoints.ApiPageSend, "app_platform", sk, "group_id", "5", "text", "look", "reply_id", "66"), "file");
            // Named arguments skip ahead to filePath and replyId; this variant posts to
            // GroupChatUrl and expects the upload under userfile.
            HasPhoto(await Sent<GroupSendMessageObject>(server, RequestsAsync.GroupChat.Send_MessageToGroupChatAsync("5", "h1", "look", "c1", filePath: PhotoPath, replyId: "66"), ApiEndpoints.GroupChatUrl, "server_key", sk, "type", "api_send_group_message", "group_id", "5", "message_hash_id", "h1", "text", "look", "contact", "c1", "reply_id", "66"), "userfile");
        }
    }
}
