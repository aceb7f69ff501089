/*
 * Checks the article and article-comment requests against a local API server. Each test opens the
 * gate, sets the access token and answers every endpoint it will use with one canned JSON body. It
 * then awaits each request through RequestSent.Answered, together with the endpoint and the
 * alternating names and values listed after it. The canned bodies carry just enough for the typed
 * results to parse, so the few content asserts look only at counts and texts. Endpoints come
 * either from InitializeWoWonder.ApiEndpoints or from a path in Current.Client joined to the
 * website URL.
 */
using System.Threading.Tasks;
using GaldaLia.Classes.Articles;
using GaldaLia.Classes.Global;
using GaldaLia.Requests;
using Xunit;
using static ResourceStringDecoder;

namespace GaldaLia.Tests
{
    public class ArticleTests
    {
        /// <summary>
        /// Builds the full endpoint for paths that Current.Client holds relative to the site, so
        /// the same string can be answered first and passed to Answered afterwards.
        /// </summary>
        private static string Site(string path) => InitializeWoWonder.WebsiteUrl + path;

        [Fact]
        public async Task Articles_AreCreatedListedFetchedByIdAndByUser()
        {
            using var server = Gate.Open();
            // Set before the first request, since requests go out with whatever token Current
            // holds at the time they are made.
            Current.AccessToken = RequestSent.Token;
            // Every endpoint gets the same body: api_status 200, an empty data object and an
            // articles array of two empty objects, enough for each result type used below.
            // CreateArticle is answered at ArticleCommentsUrl because that is where the test
            // expects it to go.
            foreach (var endpoint in new[] { InitializeWoWonder.ApiEndpoints.ArticleCommentsUrl, InitializeWoWonder.ApiEndpoints.ArticlesUrl, InitializeWoWonder.ApiEndpoints.UserArticlesUrl, Site(Current.Client.GetArticles), Site(Current.Client.GetBlogById) })
                server.Answer(Gate.PathOf(endpoint), "{\"api_status\":200,\"data\":{},\"articles\":[{},{}]}");

            // Names and values alternate after the endpoint; the last value is taken from
            // ResourceStringDecoder rather than written out.
            await RequestSent.Answered<TypeCodeObject>(server, RequestsAsync.Article.CreateArticle("5", "Story", "9"), InitializeWoWonder.ApiEndpoints.ArticleCommentsUrl,
                "server_key", Gate.ServerKey, "id", "5", "text", "Story", "content_id", "9", "bool", DecodeString("", 59039));
            await RequestSent.Answered<GetArticlesObject>(server, RequestsAsync.Article.GetArticles("20"), InitializeWoWonder.ApiEndpoints.ArticlesUrl,
                "server_key", Gate.ServerKey, "offset", "20");
            // The five positional arguments line up, in order, with limit 5, offset 10, category
            // 2, user_id 8 and article_id 3.
            await RequestSent.Answered<GetArticlesObject>(server, RequestsAsync.Article.GetArticlesAsync("5", "10", "2", "8", "3"), Site(Current.Client.GetArticles),
                "server_key", Gate.ServerKey, "limit", "5", "offset", "10", "category", "2", "user_id", "8", "article_id", "3");
            // Fetching one article by id uses the same GetArticlesObject result type as the list
            // call.
            await RequestSent.Answered<GetArticlesObject>(server, RequestsAsync.Article.GetBlogByIdAsync("3"), Site(Current.Client.GetBlogById),
                "server_key", Gate.ServerKey, "article_id", "3");
            // The pair fetch=user_data is not among the arguments, so the request is expected to
            // add it on its own.
            var users = await RequestSent.Answered<GetUsersArticlesObject>(server, RequestsAsync.Article.GetUsersArticles("8", "15", "0", "all"), InitializeWoWonder.ApiEndpoints.UserArticlesUrl,
                "server_key", Gate.ServerKey, "id", "8", "limit", "15", "offset", "0", "filter", "all", "fetch", "user_data");
            // Two, because the canned body holds two empty objects in its articles array.
            Assert.Equal(2, users.Articles.Count);
        }

        [Fact]
        public async Task ArticleComments_AreWrittenRepliedListedLikedDislikedReactedAndDeleted()
        {
            using var server = Gate.Open();
            Current.AccessToken = RequestSent.Token;
            // Short names for the two endpoints that most of the calls below share.
            var cq = InitializeWoWonder.ApiEndpoints.ArticleCommentsUrl;
            var posts = InitializeWoWonder.ApiEndpoints.PostArticles;
            // All ten endpoints answer with a data array holding one comment, id 31 and text Nice.
            // That id is reused below as the comment that is replied to, liked and deleted.
            foreach (var endpoint in new[] { cq, posts, Site(Current.Client.GetArticleComments), Site(Current.Client.GetCommentReplies), Site(Current.Client.CreateArticleComment), Site(Current.Client.CreateArticleReplyComment),
                         Site(Current.Client.DeleteArticleComment), Site(Current.Client.ArticleCommentLikes), Site(Current.Client.ArticleCommentDislikes), Site(Current.Client.ReactionArticle) })
                server.Answer(Gate.PathOf(endpoint), "{\"api_status\":200,\"data\":[{\"id\":\"31\",\"text\":\"Nice\"}]}");

            // This call and the two after it share cq. They are told apart by their decoded first
            // name and by their page or page_type pair.
            var comments = await RequestSent.Answered<GetCommentsArticlesObject>(server, RequestsAsync.Article.PostCommentAsync("3", "Nice"), cq,
                DecodeString("", 60747), Gate.ServerKey, "page", "post", "post_id", "3", "text", "Nice", DecodeString("", 63073), "post");
            // Reads the text back out of the first comment in the canned body.
            Assert.Equal("Nice", comments.Data[0].Text);
            await RequestSent.Answered<GetCommentsArticlesObject>(server, RequestsAsync.Article.GetPostCommentAsync("3", "0", "10"), cq,
                DecodeString("", 57494), Gate.ServerKey, "page_type", "post", "post_id", "3", "offset", "0", "limit", "10");
            // Replies differ from the post comment list by sending comment_id in place of post_id
            // and page_type article rather than post.
            var replies = await RequestSent.Answered<GetCommentsArticlesObject>(server, RequestsAsync.Article.GetArticleRepliesAsync("31", "0", "10"), cq,
                DecodeString("", 57500), Gate.ServerKey, "comment_id", "31", "offset", "0", "limit", "10", "page_type", "article");
            Assert.Equal("Nice", replies.Data[0].Text);

            // On PostArticles almost every name is a decoded resource string; only the values
            // article, 3 and Nice are written out.
            await RequestSent.Answered<MessageObject>(server, RequestsAsync.Article.AddCommentAsync("article", "3", "Nice"), posts,
                DecodeString("", 63063), Gate.ServerKey, DecodeString("", 62578), "article", DecodeString("", 57736), "3", DecodeString("", 62035), "Nice");
            await RequestSent.Answered<GetCommentsArticlesObject>(server, RequestsAsync.Article.GetCommentsArticleAsync("3", "4"), posts,
                DecodeString("", 60795), Gate.ServerKey, DecodeString("", 60848), DecodeString("", 57892), DecodeString("", 60383), "3", DecodeString("", 58931), "4");
            await RequestSent.Answered<GetCommentsArticlesObject>(server, RequestsAsync.Article.GetReplyArticleCommentsAsync("3", "31", "0"), posts,
                DecodeString("", 59315), Gate.ServerKey, DecodeString("", 58423), DecodeString("", 58778), DecodeString("", 58798), "3", DecodeString("", 61297), "31", DecodeString("", 60232), "0");

            // From here on the endpoints come from Current.Client, and every request carries
            // article_id alongside server_key.
            await RequestSent.Answered<CreateCommentsObject>(server, RequestsAsync.Article.CreateCommentsAsync("4", "Nice"), Site(Current.Client.CreateArticleComment),
                "server_key", Gate.ServerKey, "article_id", "4", "text", "Nice");
            await RequestSent.Answered<CreateCommentRepliesObject>(server, RequestsAsync.Article.CreateReplyAsync("4", "31", "Agreed"), Site(Current.Client.CreateArticleReplyComment),
                "server_key", Gate.ServerKey, "article_id", "4", "comment_id", "31", "text", "Agreed");
            await RequestSent.Answered<GetCommentsArticlesObject>(server, RequestsAsync.Article.GetCommentsAsync("4", "10", "0"), Site(Current.Client.GetArticleComments),
                "server_key", Gate.ServerKey, "article_id", "4", "limit", "10", "offset", "0");
            await RequestSent.Answered<GetCommentsArticlesObject>(server, RequestsAsync.Article.GetReplyAsync("31", "10", "0"), Site(Current.Client.GetCommentReplies),
                "server_key", Gate.ServerKey, "comment_id", "31", "limit", "10", "offset", "0");
            // Like and dislike go to separate endpoints with the same fields and are told apart
            // only by type like or dislike.
            await RequestSent.Answered<LikeDislikeCommentObject>(server, RequestsAsync.Article.LikeUnLikeCommentAsync("4", "31"), Site(Current.Client.ArticleCommentLikes),
                "server_key", Gate.ServerKey, "article_id", "4", "comment_id", "31", "type", "like");
            await RequestSent.Answered<LikeDislikeCommentObject>(server, RequestsAsync.Article.DisLikeUnDisLikeCommentAsync("4", "31"), Site(Current.Client.ArticleCommentDislikes),
                "server_key", Gate.ServerKey, "article_id", "4", "comment_id", "31", "type", "dislike");
            // The reaction call puts the comment id under id rather than comment_id, and it still
            // sends type like next to reaction 2.
            await RequestSent.Answered<CommentReactionObject>(server, RequestsAsync.Article.ReactionCommentAsync("4", "31", "2"), Site(Current.Client.ReactionArticle),
                "server_key", Gate.ServerKey, "article_id", "4", "id", "31", "reaction", "2", "type", "like");
            // Deletion uses its own endpoint and sends type delete with the article and comment
            // ids.
            await RequestSent.Answered<CommentManagementObject>(server, RequestsAsync.Article.DeleteCommentAsync("4", "31"), Site(Current.Client.DeleteArticleComment),
                "server_key", Gate.ServerKey, "article_id", "4", "comment_id", "31", "type", "delete");
        }
    }
}
