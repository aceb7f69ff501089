/*
 * Tests the comment requests through CallTests.Send. Send answers each endpoint, checks for 200
 * and for the address carrying the access token, and hands back the result and the recorded
 * request. Each step then checks the result type and a few form fields. One request uploads a
 * small file, and its multipart part is checked down to the bytes. The second test covers likes,
 * dislikes, reactions, the reaction list and reports.
 */
using System.IO;
using System.Threading.Tasks;
using GaldaLia.Classes.Comments;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Posts;
using GaldaLia.Requests;
using Xunit;
using static GaldaLia.Tests.CallTests;

namespace GaldaLia.Tests
{
    public class CommentTests
    {
        /// <summary>
        /// Every endpoint gets this body. api_status 200 is enough for each result type, and it
        /// shows up as Status 200 where that is checked.
        /// </summary>
        private const string Ok = "{\"api_status\":200}";

        /// <summary>
        /// Ends at access_token= so that Send can append the current token and compare the query.
        /// </summary>
        private static string Comments => InitializeWoWonder.ApiEndpoints.Website + "/api/v1/comments?access_token=";

        [Fact]
        public async Task PostComments_AddListEditAndDelete()
        {
            using var server = Gate.Open();
            Current.AccessToken = "user-token";
            // Three known bytes in the temp folder, so the upload can be compared byte for byte.
            var image = Path.Combine(Gate.TempFolder, "comment-image.png");
            File.WriteAllBytes(image, new byte[] { 1, 2, 3 });

            var (result, sent) = await Send(server, InitializeWoWonder.ApiEndpoints.AddCommentApi, Ok, () => RequestsAsync.Comment.AddComment("p1", "Hi", "text", "", "insert", "a.png"));
            Assert.Equal(200, Assert.IsType<PostReactionsObject>(result).Status);
            // user_id carries the server key here, and the last argument is sent as comment_media.
            Assert.Equal((Gate.ServerKey, "p1", "Hi", "a.png"), (sent.Form["user_id"], sent.Form["post_id"], sent.Form["text"], sent.Form["comment_media"]));

            (result, sent) = await Send(server, Comments, Ok, () => RequestsAsync.Comment.CreatePostCommentsAsync("p1", "With image", image, null, null));
            Assert.Equal(200, Assert.IsType<CreateComments>(result).Status);
            Assert.Equal((Gate.ServerKey, "create", "p1", "With image"), (sent.Form["server_key"], sent.Form["action"], sent.Form["post_id"], sent.Form["text"]));
            // The file goes as the multipart part named file, with its own file name and image/png
            // for the .png name.
            Assert.Equal(("file", "comment-image.png", "image/png"), (sent.Files[0].Field, sent.Files[0].FileName, sent.Files[0].ContentType));
            Assert.Equal(new byte[] { 1, 2, 3 }, sent.Files[0].Content);

            (result, sent) = await Send(server, InitializeWoWonder.ApiEndpoints.CommentsUrl, Ok, () => RequestsAsync.Comment.AddCommentAsync("Camera", "c1"));
            Assert.IsType<CodeObject>(result);
            // The comment id goes under an empty field name, and s_id carries the server key.
            Assert.Equal((Gate.ServerKey, "c1"), (sent.Form["s_id"], sent.Form[""]));

            (result, sent) = await Send(server, InitializeWoWonder.ApiEndpoints.ApiUrl, Ok, () => RequestsAsync.Comment.PostComment("p1", "Hello"));
            Assert.IsType<CodeObject>(result);
            Assert.Equal(("p1", Gate.ServerKey, "Hello"), (sent.Form["post_id"], sent.Form["user_id"], sent.Form["text"]));

            (result, sent) = await Send(server, Comments, Ok, () => RequestsAsync.Comment.GetPostCommentsAsync("p1", "20", "5"));
            Assert.IsType<PostCommentObject>(result);
            // The arguments p1, 20 and 5 become post_id, limit and offset, and the request adds
            // action fetch_comments itself.
            Assert.Equal((Gate.ServerKey, InitializeWoWonder.ApiEndpoints.api_v4_function, "p1", "20", "fetch_comments", "5"), (sent.Form["server_key"], sent.Form["type"], sent.Form["post_id"], sent.Form["limit"], sent.Form["action"], sent.Form["offset"]));

            (result, sent) = await Send(server, InitializeWoWonder.ApiEndpoints.ApiUrl, Ok, () => RequestsAsync.Comment.GetPostComments("p1", "Paginate", "5"));
            Assert.IsType<CodeObject>(result);
            // The second argument is sent as type.
            Assert.Equal(("p1", Gate.ServerKey, "Paginate", "5"), (sent.Form["post_id"], sent.Form["user_id"], sent.Form["type"], sent.Form["offset"]));

            (result, sent) = await Send(server, InitializeWoWonder.ApiEndpoints.ApiUrl, Ok, () => RequestsAsync.Comment.GetCommentReply("c1", "5"));
            Assert.IsType<CodeObject>(result);
            Assert.Equal((Gate.ServerKey, "c1", "5"), (sent.Form["user_id"], sent.Form["comment_id"], sent.Form["offset"]));

            (result, sent) = await Send(server, Comments, Ok, () => RequestsAsync.Comment.EditCommentAsync("c1", "Edited"));
            Assert.IsType<EditComment>(result);
            Assert.Equal((Gate.ServerKey, InitializeWoWonder.ApiEndpoints.api_v4_function, "c1", "edit", "Edited"), (sent.Form["server_key"], sent.Form["type"], sent.Form["comment_id"], sent.Form["action"], sent.Form["text"]));

            (result, sent) = await Send(server, Comments, Ok, () => RequestsAsync.Comment.DeleteCommentAsync("c1", "delete"));
            Assert.IsType<DeleteComment>(result);
            // The overload with an action posts to the comments endpoint; the one without an
            // action goes to DeleteCommentUrl below.
            Assert.Equal((Gate.ServerKey, "c1", "delete"), (sent.Form["server_key"], sent.Form["comment_id"], sent.Form["action"]));

            (result, sent) = await Send(server, InitializeWoWonder.ApiEndpoints.DeleteCommentUrl, Ok, () => RequestsAsync.Comment.DeleteCommentAsync("c1"));
            Assert.IsType<CodeObject>(result);
            // As with AddCommentAsync, the id sits under the empty field name.
            Assert.Equal("c1", sent.Form[""]);
        }

        [Fact]
        public async Task CommentReactions_LikeDislikeReactListAndReport()
        {
            // No token is set in this test. Send builds the expected address from whatever
            // Current.AccessToken holds, so its check holds either way.
            using var server = Gate.Open();

            var (result, sent) = await Send(server, Comments, Ok, () => RequestsAsync.Comment.LikeUnLikeCommentAsync("c1", "like"));
            Assert.IsType<LikeUnLike>(result);
            Assert.Equal((Gate.ServerKey, InitializeWoWonder.ApiEndpoints.api_v4_function, "c1", "like"), (sent.Form["server_key"], sent.Form["type"], sent.Form["comment_id"], sent.Form["action"]));

            (result, sent) = await Send(server, Comments, Ok, () => RequestsAsync.Comment.DislikeUnDislikeCommentAsync("c1", "dislike"));
            Assert.IsType<UnLikeOrDislike>(result);
            Assert.Equal(("c1", "dislike"), (sent.Form["comment_id"], sent.Form["action"]));

            (result, sent) = await Send(server, Comments, Ok, () => RequestsAsync.Comment.ReactionCommentAsync("c1", "2"));
            Assert.IsType<ReactionComment>(result);
            Assert.Equal(("c1", "reaction_comment", "2"), (sent.Form["comment_id"], sent.Form["action"], sent.Form["reaction"]));

            (result, sent) = await Send(server, InitializeWoWonder.ApiEndpoints.LikeCommentApi, Ok, () => RequestsAsync.Comment.ReactionComment("Comments_page", "c1", "3", "1"));
            Assert.Equal(200, Assert.IsType<CommentObject>(result).Status);
            // post_id carries the page name given first, and is_comment_reaction 1 comes from the
            // last argument.
            Assert.Equal((Gate.ServerKey, "Comments_page", "c1", "3", "1"), (sent.Form["user_id"], sent.Form["post_id"], sent.Form["comment_id"], sent.Form["reaction"], sent.Form["is_comment_reaction"]));

            (result, sent) = await Send(server, Comments, Ok, () => RequestsAsync.Comment.GetCommentReactionsAsync("c1", typeReaction: "2"));
            Assert.IsType<GetCommentReactions>(result);
            // Only the id and typeReaction are given, so limit 30 and fetch 1,2,3,4,5,6 are filled
            // in by the method.
            Assert.Equal(("c1", "comment", "30", "2", "1,2,3,4,5,6"), (sent.Form["id"], sent.Form["action"], sent.Form["limit"], sent.Form["type_reaction"], sent.Form["fetch"]));

            (result, sent) = await Send(server, Comments, Ok, () => RequestsAsync.Comment.ReportCommentAsync("c1"));
            Assert.IsType<ReportComment>(result);
            Assert.Equal(("c1", "report"), (sent.Form["comment_id"], sent.Form["action"]));
        }
    }
}
