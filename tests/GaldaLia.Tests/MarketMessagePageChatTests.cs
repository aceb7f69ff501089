/*
 * Checks that the market, direct-message and page-chat request methods post to the expected
 * endpoint with the expected form fields, uploads and access token, using an ApiServer obtained
 * from Gate. Open installs the token and canned answers, then each request method is awaited.
 * Got<T> checks the status and the typed response, and Sent or server.Last inspects the most
 * recent recorded request, so each check must follow its call before the next call is made.
 * OneOfEachKind feeds the same spread of calls to an error-answer test and a shut-gate test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Message;
using GaldaLia.Classes.PageChat;
using GaldaLia.Classes.Posts;
using GaldaLia.Classes.Product;
using GaldaLia.Requests;
using Stubs;
using Xunit;
using static GaldaLia.InitializeWoWonder;

namespace GaldaLia.Tests
{
    public class MarketMessagePageChatTests
    {
        /// <summary>
        /// Installed as Current.AccessToken by Open and expected as each request's access_token
        /// query value unless Sent is told otherwise.
        /// </summary>
        private const string Token = "access-token-of-the-user";
        private const string Ok = "{\"api_status\":200}";
        /// <summary>
        /// An error body whose api_status is a string and whose error_text, Not allowed, is what
        /// ErrorAnswers_GiveTheErrorObject expects back.
        /// </summary>
        private const string Failed = "{\"api_status\":\"400\",\"errors\":{\"error_id\":\"6\",\"error_text\":\"Not allowed\"}}";

        /// <summary>
        /// Resolves a resource id through ResourceStringDecoder, so assertions compare against the
        /// resolved text instead of a literal.
        /// </summary>
        private static string D(int id) => ResourceStringDecoder.DecodeString("", id);

        /// <summary>
        /// Builds an endpoint from a script file name by passing it with an empty access_token
        /// query to GetEndPointMessages; the tests then answer and check the returned value like
        /// any other endpoint.
        /// </summary>
        private static string Messages(string file) => WoWonderTools.GetEndPointMessages(file + "?access_token=");

        /// <summary>
        /// Sets the token before any request is made so that Sent can check it, then answers every
        /// given endpoint path with Ok; a test answers an endpoint again when it needs a different
        /// body.
        /// </summary>
        private static ApiServer Open(params string[] endpoints)
        {
            var server = Gate.Open();
            Current.AccessToken = Token;
            foreach (var endpoint in endpoints)
                server.Answer(Gate.PathOf(endpoint), Ok);
            return server;
        }

        /// <summary>
        /// Looks only at server.Last: its path must match the endpoint's path, and its access_token
        /// query value must equal token unless token is null. Returns the request so callers can
        /// read its form and files.
        /// </summary>
        private static RecordedRequest Sent(ApiServer server, string endpoint, string token = Token)
        {
            var last = server.Last;
            Assert.Equal(Gate.PathOf(endpoint), last.Path);
            if (token != null)
                Assert.Equal(token, last.Query["access_token"]);
            return last;
        }

        /// <summary>
        /// Requires status 200 and a response of exactly type T, since Assert.IsType rejects
        /// subclasses, then returns the typed object.
        /// </summary>
        private static T Got<T>((int, object) answer)
        {
            Assert.Equal(200, answer.Item1);
            return Assert.IsType<T>(answer.Item2);
        }

        /// <summary>
        /// A fresh Guid in N format gives a unique 32-hex-digit name so runs do not collide; the
        /// extension is kept because the tests expect the upload's content type to follow it.
        /// </summary>
        private static string TempFile(string extension, byte[] content)
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
            File.WriteAllBytes(path, content);
            return path;
        }

        [Fact]
        public async Task Products_CreateEditListPurchasedAndOrderInfo()
        {
            using var server = Open(ApiEndpoints.Api_V2_Url, ApiEndpoints.EditProduct, ApiEndpoints.Link_Api);
            // CreateProduct gets its own body carrying product_id 7, which the created object must
            // report.
            server.Answer(Gate.PathOf(ApiEndpoints.CreateProduct), "{\"api_status\":200,\"product_id\":7}");
            var image = TempFile(".png", new byte[] { 1, 2, 3 });

            // The local PNG attachment must be uploaded as the first file, with its own name,
            // image/png and the three bytes written above.
            var created = Got<CreateProductObject>(await RequestsAsync.Market.AddProductAsync("Lamp", "Old", "10", "Cairo", "2", "0", "new", new List<Attachments> { new Attachments { FileUrl = image } }));
            var sent = Sent(server, ApiEndpoints.CreateProduct);
            Assert.Equal(7, created.ProductId);
            Assert.Equal(Gate.ServerKey, sent.Form[D(58443)]);
            Assert.Equal("Lamp", sent.Form[D(58837)]);
            Assert.Equal(D(63568), sent.Files[0].Field);
            Assert.Equal(Path.GetFileName(image), sent.Files[0].FileName);
            Assert.Equal("image/png", sent.Files[0].ContentType);
            Assert.Equal(new byte[] { 1, 2, 3 }, sent.Files[0].Content);

            // CreateProductAsync with null attachments goes to Api_V2_Url and uses plain field
            // names such as title and server_key.
            Got<CreateProductObject>(await RequestsAsync.Market.CreateProductAsync("Lamp", "Old", "Cairo", "10", "0", "2", "0", null));
            Assert.Equal("Lamp", Sent(server, ApiEndpoints.Api_V2_Url).Form["title"]);
            Assert.Equal(Gate.ServerKey, server.Last.Form["server_key"]);

            // The ten-argument EditProductAsync overload is expected to send its last argument, 3,
            // under remove.
            Got<EditProductObject>(await RequestsAsync.Market.EditProductAsync("7", "Lamp", "Old", "Cairo", "12", "0", "2", "0", null, "3"));
            Assert.Equal("3", Sent(server, ApiEndpoints.Api_V2_Url).Form["remove"]);

            // This overload posts to EditProduct; of its two attachments only the local file is
            // expected as an upload and the https URL yields none, hence Assert.Single.
            Got<MessageObject>(await RequestsAsync.Market.EditProductAsync("7", "Lamp", "Old", "12", "2", "4", "https://shop", "Nile st", "555", new List<Attachments> { new Attachments { FileUrl = "https://site/a.png" }, new Attachments { FileUrl = image } }));
            sent = Sent(server, ApiEndpoints.EditProduct);
            Assert.Equal(new[] { "7", "555" }, new[] { sent.Form["page_id"], sent.Form["product_phone_number"] });
            Assert.Equal("product_attachments", Assert.Single(sent.Files).Field);

            // Re-answering the path swaps in a body with two empty products, so the parsed list
            // must count two.
            server.Answer(Gate.PathOf(ApiEndpoints.Api_V2_Url), "{\"api_status\":200,\"products\":[{},{}]}");
            Assert.Equal(2, Got<GetProductsObject>(await RequestsAsync.Market.GetProductsAsync("5", "10", "0", "3", "lamp", "20")).Products.Count);
            Assert.Equal(new[] { "5", "lamp" }, new[] { Sent(server, ApiEndpoints.Api_V2_Url).Form["user_id"], server.Last.Form["search"] });

            Got<GetProductsObject>(await RequestsAsync.Market.GetPurchasedProductsAsync("10", "20"));
            Assert.Equal("20", Sent(server, ApiEndpoints.Api_V2_Url).Form["offset"]);

            // OrderProInfo is expected to put its first argument under mobile and its second under
            // card_number, with a type resolved from a resource id.
            Got<MessageObject>(await RequestsAsync.Market.OrderProInfo("hash", "4242"));
            sent = Sent(server, ApiEndpoints.Link_Api);
            Assert.Equal(new[] { D(63458), "hash", "4242" }, new[] { sent.Form["type"], sent.Form["mobile"], sent.Form["card_number"] });
        }

        [Fact]
        public async Task Cart_AddChangeRemoveListCheckOutAndBuy()
        {
            using var server = Open(ApiEndpoints.Api_V2_Url, ApiEndpoints.Link_Api, ApiEndpoints.MarketCheckout);

            // AddToCartAsync and AddToCart reach different endpoints: the first sends id and type
            // to Api_V2_Url, and the second posts to Link_Api with the given type and the server
            // key.
            Got<AddToCartObject>(await RequestsAsync.Market.AddToCartAsync("7", "add"));
            Assert.Equal(new[] { "7", "add" }, new[] { Sent(server, ApiEndpoints.Api_V2_Url).Form["id"], server.Last.Form["type"] });

            Got<MessageObject>(await RequestsAsync.Market.AddToCart(D(58618), "7"));
            Assert.Equal(new[] { D(58618), "7", Gate.ServerKey }, new[] { Sent(server, ApiEndpoints.Link_Api).Form["type"], server.Last.Form["id"], server.Last.Form["server_key"] });

            Got<ChangeQtyProductObject>(await RequestsAsync.Market.ChangeQtyProductAsync("7", "3"));
            Assert.Equal("3", Sent(server, ApiEndpoints.Api_V2_Url).Form["qty"]);

            Got<MessageObject>(await RequestsAsync.Market.DeleteFromCart("7"));
            Assert.Equal("delete_from_cart", Sent(server, ApiEndpoints.Link_Api).Form["type"]);

            // The total of 30 comes from the answer body, not from counting the one-element data
            // array.
            server.Answer(Gate.PathOf(ApiEndpoints.Api_V2_Url), "{\"api_status\":200,\"data\":[{}],\"total\":30}");
            Assert.Equal(30, Got<GetCartsObject>(await RequestsAsync.Market.GetCartsAsync()).Total);
            Assert.Equal(Gate.ServerKey, Sent(server, ApiEndpoints.Api_V2_Url).Form["server_key"]);

            // The sixth checkout argument, f, must arrive as value6, and the server key travels as
            // user_id.
            Got<GetProductsObject>(await RequestsAsync.Market.CheckoutAsync("a", "b", "c", "d", "e", "f"));
            Assert.Equal(new[] { Gate.ServerKey, "f" }, new[] { Sent(server, ApiEndpoints.MarketCheckout).Form["user_id"], server.Last.Form["value6"] });

            // Puts back the plain Ok body in place of the cart listing body, so BuyProductAsync is
            // answered without data or total.
            server.Answer(Gate.PathOf(ApiEndpoints.Api_V2_Url), Ok);
            Got<BuyProductObject>(await RequestsAsync.Market.BuyProductAsync("7"));
            Assert.Equal("7", Sent(server, ApiEndpoints.Api_V2_Url).Form["id"]);
        }

        [Fact]
        public async Task SendingMessages_TextFieldsFileSeenAndTyping()
        {
            // The typing endpoint is derived from a script name, so it is computed first and then
            // passed to Open with the fixed endpoints.
            var typing = Messages("message_typing.php");
            using var server = Open(ApiEndpoints.ApiSendMessageUrl, ApiEndpoints.SendMessageMultiMediaFilesV2, ApiEndpoints.PostMessageBasicEndpoint, ApiEndpoints.PostMessageWithFieldsEndpoint, ApiEndpoints.SendMessageSeenV2, typing);
            var file = TempFile(".txt", new byte[] { 4, 5 });

            Got<MessageObject>(await RequestsAsync.Message.SendAsync("Hi"));
            // SendAsync is expected to carry the server key under recipient_id alongside the text.
            Assert.Equal(new[] { "Hi", Gate.ServerKey }, new[] { Sent(server, ApiEndpoints.ApiSendMessageUrl).Form["text"], server.Last.Form["recipient_id"] });

            // Named lng and lat skip the optional middle parameters; the first argument, chat, is
            // expected as the access_token form value, and lat as 30.0.
            Got<SendMessageObject>(await RequestsAsync.Message.SendMessageAsync("chat", "9", "Hello", lng: "31.2", lat: "30.0"));
            var sent = Sent(server, ApiEndpoints.SendMessageMultiMediaFilesV2);
            Assert.Equal(new[] { Gate.ServerKey, "chat", "9", "Hello", "30.0" }, new[] { sent.Form["server_key"], sent.Form["access_token"], sent.Form["recipient_id"], sent.Form["text"], sent.Form["lat"] });

            // With only listUrlFile given, the two-byte .txt file must be uploaded under file as
            // text/plain.
            Got<SendMessageObject>(await RequestsAsync.Message.SendMessageAsync("chat", "9", listUrlFile: file));
            sent = Sent(server, ApiEndpoints.SendMessageMultiMediaFilesV2);
            Assert.Equal("9", sent.Form["recipient_id"]);
            Assert.Equal(("file", "text/plain"), (sent.Files[0].Field, sent.Files[0].ContentType));
            Assert.Equal(new byte[] { 4, 5 }, sent.Files[0].Content);

            Got<MessageObject>(await RequestsAsync.Message.PostMessageBasic("9", "Hey"));
            Assert.Equal(new[] { Gate.ServerKey, "9", "Hey" }, new[] { Sent(server, ApiEndpoints.PostMessageBasicEndpoint).Form[D(59707)], server.Last.Form[D(60957)], server.Last.Form[D(57889)] });

            Got<MessageObject>(await RequestsAsync.Message.PostMessageWithFields("9", "Hey", "1", "2"));
            Assert.Equal(new[] { Gate.ServerKey, "9", "2" }, new[] { Sent(server, ApiEndpoints.PostMessageWithFieldsEndpoint).Form[D(60560)], server.Last.Form[D(61773)], server.Last.Form[D(61366)] });

            Got<MessageObject>(await RequestsAsync.Message.SendSeenMessageAsync("9", "44"));
            // Marking as seen expects the recipient id under access_token and the message id under
            // id.
            Assert.Equal(new[] { "9", "44" }, new[] { Sent(server, ApiEndpoints.SendMessageSeenV2).Form["access_token"], server.Last.Form["id"] });

            Got<GetChatTypingStatusObject>(await RequestsAsync.Message.SetChatTypingStatusAsync("9", "typing"));
            Assert.Equal(new[] { Gate.ServerKey, "9", "typing" }, new[] { Sent(server, typing).Form["user_id"], server.Last.Form["new_user_id"], server.Last.Form["status"] });
        }

        [Fact]
        public async Task Conversations_ChatsArchivedPinnedUserMessagesWorldChatAndNew()
        {
            // Four endpoints come from script names via Messages and are deconstructed from one
            // tuple before Open answers them.
            var (chats, archived, pinned, userMessages) = (Messages("system_chat_data.php"), Messages("archive_chat.php"), Messages("pin_chat.php"), Messages("fetch_user_msg.php"));
            using var server = Open(chats, archived, pinned, userMessages, ApiEndpoints.ArchivedChatsUrl, ApiEndpoints.LoadChats, ApiEndpoints.LoadMessages, ApiEndpoints.LoadMoreMessages, ApiEndpoints.CheckForNewMessages);
            // GetChatsUrl gets a body with recaptcha_lang de, which GetChat must parse into a
            // StatusResponse.
            server.Answer(Gate.PathOf(ApiEndpoints.GetChatsUrl), "{\"recaptcha_lang\":\"de\"}");

            Got<GetChatsObject>(await RequestsAsync.Message.GetChatAsync(userLimit: "5"));
            // Without a data argument, GetChatAsync is expected to request all, users, pages and
            // groups.
            Assert.Equal(new[] { "all,users,pages,groups", "5" }, new[] { Sent(server, chats).Form["data"], server.Last.Form["user_limit"] });

            Assert.Equal("de", Got<StatusResponse>(await RequestsAsync.Message.GetChat("1", "2", "3", "4", "5", "6", "7", "8")).recaptcha_lang);
            Assert.Equal(new[] { Gate.ServerKey, "1", "8" }, new[] { Sent(server, ApiEndpoints.GetChatsUrl).Form[D(61681)], server.Last.Form[D(58404)], server.Last.Form[D(63575)] });

            Got<MessageObject>(await RequestsAsync.Message.GetConversations("12"));
            // GetConversations is expected to add new_conversations 1 next to the given
            // before_message_id.
            Assert.Equal(new[] { "12", "1" }, new[] { Sent(server, ApiEndpoints.LoadChats).Form["before_message_id"], server.Last.Form["new_conversations"] });

            Got<UserMessagesObject>(await RequestsAsync.Message.GetArchivedChats());
            Assert.Equal(Gate.ServerKey, Sent(server, ApiEndpoints.ArchivedChatsUrl).Form[D(57509)]);

            Got<GetChatsObject>(await RequestsAsync.Message.GetArchivedChatsAsync());
            Assert.Equal("get", Sent(server, archived).Form["type"]);

            Got<GetChatsObject>(await RequestsAsync.Message.GetPinChatsAsync());
            Assert.Equal("get", Sent(server, pinned).Form["type"]);

            Got<UserMessagesObject>(await RequestsAsync.Message.FetchUserMessagesAsync("9", limit: "15"));
            Assert.Equal(new[] { "9", "15" }, new[] { Sent(server, userMessages).Form["recipient_id"], server.Last.Form["limit"] });

            Got<MessageObject>(await RequestsAsync.Message.GetWorldChat("33"));
            Assert.Equal("33", Sent(server, ApiEndpoints.LoadMessages).Form["message_id"]);

            Got<MessageObject>(await RequestsAsync.Message.GetWorldChatMore("20"));
            Assert.Equal("20", Sent(server, ApiEndpoints.LoadMoreMessages).Form["offset"]);

            Got<MessageObject>(await RequestsAsync.Message.CheckForMessagesProStart());
            Assert.Equal(Gate.ServerKey, Sent(server, ApiEndpoints.CheckForNewMessages).Form["user_id"]);
        }

        [Fact]
        public async Task MessageActions_DeleteFavoritePinForwardReactMuteColourAndListened()
        {
            // Mute settings handed to MuteChatsInfoAsync; the Duration value 60 must appear in the
            // form as duration.
            var mute = new Dictionary<string, string> { ["ConversationUserID"] = "9", ["GroupID"] = "", ["MsgType"] = "chat", ["Duration"] = "60" };
            // Each row names an endpoint, a call, the response type expected from an Ok answer,
            // and one form field with its expected value. Rows whose endpoint comes from Messages
            // expect ErrorObject even with status 200. FavoriteMessageAsync given g5 expects
            // chat_type group, while PinMessageAsync given 9 expects user.
            var actions = new (string Endpoint, Func<Task<(int, object)>> Call, Type Result, string Field, string Value)[]
            {
                (Messages("delete_message.php"), async () => await RequestsAsync.Message.DeleteMessageAsync("44"), typeof(ErrorObject), "id", "44"),
                (ApiEndpoints.DeleteMessageEndpoint, async () => await RequestsAsync.Message.Delete_Message(new Dictionary<string, string> { ["chat"] = "9" }, "44", "1"), typeof(MessageObject), "for_everyone", "1"),
                (ApiEndpoints.DeleteMessagesUrl, async () => await RequestsAsync.Message.DeleteAsync("1", "44", "all", "x"), typeof(MessageObject), "delete_multi", "1"),
                (Messages("delete_user_messages.php"), async () => await RequestsAsync.Message.DeleteConversationAsync("9"), typeof(ErrorObject), "recipient_id", "9"),
                (ApiEndpoints.DeleteMessageForMeUrl, async () => await RequestsAsync.Message.Message_Deleteforme("44", "9"), typeof(MessageObject), D(63042), "44"),
                (ApiEndpoints.FavoriteMessage, async () => await RequestsAsync.Message.FavoriteMessageAsync("44", "g5", "yes", "text"), typeof(MessageObject), "chat_type", "group"),
                (ApiEndpoints.GetFavoriteMessage, async () => await RequestsAsync.Message.GetFavoriteMessageAsync("9"), typeof(FavoriteMessagesObject), "id", "9"),
                (ApiEndpoints.PinMessage, async () => await RequestsAsync.Message.PinMessageAsync("44", "9", "yes", "text"), typeof(MessageObject), "chat_type", "user"),
                (ApiEndpoints.GetPinMessage, async () => await RequestsAsync.Message.GetPinMessageAsync("9"), typeof(PinnedMessagesObject), "id", "9"),
                (ApiEndpoints.ForwardMessage, async () => await RequestsAsync.Message.ForwardMessageAsync("44", "10"), typeof(ForwardObject), "recipient_id", "10"),
                (ApiEndpoints.ReactMessage, async () => await RequestsAsync.Message.ReactMessageAsync("44", "Like"), typeof(MessageObject), "reaction", "Like"),
                (Messages("mute_chat.php"), async () => await RequestsAsync.Message.MuteChatsInfoAsync("9", "mute", mute), typeof(ErrorObject), "duration", "60"),
                (Messages("change_chat_color.php"), async () => await RequestsAsync.Message.ChangeChatColorAsync("9", "#ff0000"), typeof(ErrorObject), "custom_hex_color", "#ff0000"),
                (ApiEndpoints.ListeningMessage, async () => await RequestsAsync.Message.ListeningMessageAsync("44"), typeof(MessageObject), "id", "44"),
            };
            using var server = Open();

            foreach (var (endpoint, call, result, field, value) in actions)
            {
                // Each endpoint is answered just before its own call, so the rows need no setup in
                // Open.
                server.Answer(Gate.PathOf(endpoint), Ok);
                var (code, respond) = await call();

                // respond?.GetType() keeps a null response from throwing here and turns it into a
                // plain mismatch.
                Assert.Equal((200, result), (code, respond?.GetType()));
                Assert.Equal(value, Sent(server, endpoint).Form[field]);
                // The endpoints name the server key differently, so the first of user_id,
                // server_key, app_api_key and a resource-named field that is present must equal
                // it; if none is present, First throws and the row fails.
                Assert.Equal(Gate.ServerKey, new[] { "user_id", "server_key", "app_api_key", D(62190) }.Select(name => server.Last.Form.GetValueOrDefault(name)).First(key => key != null));
            }
        }

        [Fact]
        public async Task PageChats_ListFetchFetchByIdSendAndDelete()
        {
            // The page-chat paths are answered directly without PathOf, and the checks read
            // server.Last instead of calling Sent, so no access_token query is checked here.
            const string list = "/api/get-page-messages-list", fetch = "/api/get-page-messages-data", byIds = "/api/get-page-message-by-ids", send = "/api/send-page-message", delete = "/api/delete-page-chat";
            using var server = Open();
            foreach (var path in new[] { list, fetch, byIds, send, delete })
                server.Answer(path, Ok);
            var file = TempFile(".jpg", new byte[] { 6 });

            Got<MessageObject>(await RequestsAsync.PageChat.GetPageChatListAsync("10", "0"));
            // The list call is expected to carry the server key under s.
            Assert.Equal((list, Gate.ServerKey, "10"), (server.Last.Path, server.Last.Form["s"], server.Last.Form["limit"]));

            Got<PageMessagesObject>(await RequestsAsync.PageChat.FetchPageChatMessagesAsync("3", "9", afterMessageId: "50"));
            Assert.Equal((fetch, "3", "50"), (server.Last.Path, server.Last.Form["page_id"], server.Last.Form["after_message_id"]));

            Got<PageMessagesObject>(await RequestsAsync.PageChat.FetchMessagesByIdAsync("3", "51,52"));
            Assert.Equal((byIds, "51,52"), (server.Last.Path, server.Last.Form["ids"]));

            Got<MessageObject>(await RequestsAsync.PageChat.SendMessageToPageChatAsync("3", "9", "h1", "Hello"));
            // Sending text alone must post no files; the next call sends only a file, which must
            // go under file as image/jpeg.
            Assert.Equal((send, "Hello", "h1", 0), (server.Last.Path, server.Last.Form["text"], server.Last.Form["message_hash_id"], server.Last.Files.Count));

            Got<MessageObject>(await RequestsAsync.PageChat.SendMessageToPageChatAsync("3", "9", "h2", filePath: file));
            Assert.Equal((send, "h2", "file", "image/jpeg"), (server.Last.Path, server.Last.Form["message_hash_id"], server.Last.Files[0].Field, server.Last.Files[0].ContentType));

            Got<MessageObject>(await RequestsAsync.PageChat.DeletePageChatAsync("3", "9"));
            Assert.Equal((delete, "3", "9"), (server.Last.Path, server.Last.Form["page_id"], server.Last.Form["id"]));
        }

        /// <summary>
        /// One call per endpoint family across market, messages and page chat, shared by the error
        /// and shut-gate tests; the page-chat entries are built from WebsiteUrl and the API path.
        /// </summary>
        private static IEnumerable<(string Endpoint, Func<Task<(int, object)>> Call)> OneOfEachKind()
        {
            yield return (ApiEndpoints.Api_V2_Url, async () => await RequestsAsync.Market.GetCartsAsync());
            yield return (ApiEndpoints.Link_Api, async () => await RequestsAsync.Market.DeleteFromCart("7"));
            yield return (ApiEndpoints.CreateProduct, async () => await RequestsAsync.Market.AddProductAsync("Lamp", "Old", "10", "Cairo", "2", "0", "new"));
            yield return (ApiEndpoints.MarketCheckout, async () => await RequestsAsync.Market.CheckoutAsync("a", "b", "c", "d", "e", "f"));
            yield return (Messages("fetch_user_msg.php"), async () => await RequestsAsync.Message.FetchUserMessagesAsync("9"));
            yield return (ApiEndpoints.ReactMessage, async () => await RequestsAsync.Message.ReactMessageAsync("44", "Like"));
            yield return (ApiEndpoints.ApiSendMessageUrl, async () => await RequestsAsync.Message.SendAsync("Hi"));
            yield return (ApiEndpoints.LoadMessages, async () => await RequestsAsync.Message.GetWorldChat("33"));
            yield return (ApiEndpoints.DeleteMessageEndpoint, async () => await RequestsAsync.Message.Delete_Message(new Dictionary<string, string>(), "44", "1"));
            yield return (ApiEndpoints.ArchivedChatsUrl, async () => await RequestsAsync.Message.GetArchivedChats());
            yield return (ApiEndpoints.GetChatsUrl, async () => await RequestsAsync.Message.GetChat("1", "2", "3", "4", "5", "6", "7", "8"));
            yield return (ApiEndpoints.SendMessageMultiMediaFilesV2, async () => await RequestsAsync.Message.SendMessageAsync("chat", "9", "Hello"));
            yield return (WebsiteUrl + "/api/get-page-messages-data", async () => await RequestsAsync.PageChat.FetchPageChatMessagesAsync("3", "9"));
            yield return (WebsiteUrl + "/api/delete-page-chat", async () => await RequestsAsync.PageChat.DeletePageChatAsync("3", "9"));
        }

        [Fact]
        public async Task ErrorAnswers_GiveTheErrorObject()
        {
            using var server = Open();
            foreach (var (endpoint, call) in OneOfEachKind())
            {
                // Each endpoint is answered with the Failed body and HTTP 400 before its call, and
                // the request must still reach that path.
                server.Answer(Gate.PathOf(endpoint), Failed, 400);
                var (code, respond) = await call();

                Assert.Equal(400, code);
                // Assert.IsType requires the 400 body to parse into an ErrorObject whose error
                // text comes through unchanged.
                Assert.Equal("Not allowed", Assert.IsType<ErrorObject>(respond).Errors.ErrorText);
                Assert.Equal(Gate.PathOf(endpoint), server.Last.Path);
            }
        }

        [Fact]
        public async Task ShutGate_RefusesAndSendsNothing()
        {
            using var server = Open();
            // Shutting the gate after Open means no call below may reach the server, which the
            // final Assert.Empty confirms.
            Gate.Shut();

            foreach (var (endpoint, call) in OneOfEachKind())
            {
                // ReactMessageAsync is expected to throw once the gate is shut, while every other
                // call returns 404 with a string response.
                if (endpoint == ApiEndpoints.ReactMessage)
                {
                    await Assert.ThrowsAnyAsync<Exception>(call);
                    continue;
                }
                var (code, respond) = await call();

                Assert.Equal(404, code);
                Assert.IsType<string>(respond);
            }
            // Checked once after the loop: no request from any call may have been recorded.
            Assert.Empty(server.Requests);
        }
    }
}
