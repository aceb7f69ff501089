/*
 * Checks the movie request helpers against a local stub server. Open starts the stub through Gate,
 * sets the user's access token and registers one canned JSON answer for the base URL's path. Each
 * test then awaits a request and reads back what the stub recorded. Sent joins the two steps: it
 * asserts status 200 and the result type, then returns the stub's last request, so every check
 * reads the request made just before it.
 */
using System;
using System.Threading.Tasks;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Movies;
using GaldaLia.Requests;
using Stubs;
using Xunit;
using Movies = GaldaLia.Requests.RequestsAsync.Movies;

namespace GaldaLia.Tests
{
    public class MoviesTests
    {
        /// <summary>
        /// Holds nothing but api_status, yet each request must still parse it into its own result
        /// type, as Sent checks.
        /// </summary>
        internal const string Ok = "{\"api_status\":200}";
        /// <summary>
        /// api_status is a JSON string here, not a number; the error test still expects code 400
        /// from it and ErrorText "refused" from the nested errors object.
        /// </summary>
        internal const string Error = "{\"api_status\":\"400\",\"errors\":{\"error_id\":\"7\",\"error_text\":\"refused\"}}";

        /// <summary>
        /// Callers dispose the returned server with using; json defaults to Ok, and the error test
        /// passes Error instead.
        /// </summary>
        internal static ApiServer Open(string json = Ok)
        {
            var server = Gate.Open();
            // Requests made afterwards are expected to carry "user-token" wherever they send the
            // user's token, as the access_token checks show.
            Current.AccessToken = "user-token";
            server.Answer(Gate.PathOf(InitializeWoWonder.ApiEndpoints.BaseUrl), json);
            return server;
        }

        /// <summary>
        /// Calls a request, checks that it gave back (200, a T) and returns what the server got.
        /// </summary>
        internal static async Task<RecordedRequest> Sent<T>(ApiServer server, Func<Task<(int, object)>> call)
        {
            // The call gives a (status code, parsed result) tuple; the result is typed object, so
            // the caller's T can only be checked at run time with IsType.
            var (code, result) = await call();
            Assert.Equal(200, code);
            Assert.IsType<T>(result);
            // Last is read only after the await, so it is the most recent request, the one this
            // call made.
            return server.Last;
        }

        [Fact]
        public async Task Movies_AreListed()
        {
            using var server = Open();

            var sent = await Sent<MoviesObject>(server, () => Movies.GetMoviesAsync("10", "0", "", "drama"));
            // Fields come from two places: type and access_token travel in the query string, while
            // server_key and genre are form fields. The empty third argument is not checked.
            Assert.Equal(("get_movies", "user-token", Gate.ServerKey, "drama"), (sent.Query["type"], sent.Query["access_token"], sent.Form["server_key"], sent.Form["genre"]));
            // GetMovies takes five strings; the test expects the third, "top", as sort and the
            // fourth, "5", as uid.
            sent = await Sent<GetMoviesObject>(server, () => Movies.GetMovies("10", "0", "top", "5", "new"));
            Assert.Equal(("get_post_movies", "top", "5"), (sent.Query["type"], sent.Form["sort"], sent.Form["uid"]));
        }

        [Fact]
        public async Task MovieComments_AreWrittenListedEditedDeletedLikedAndDisliked()
        {
            using var server = Open();

            var sent = await Sent<GetMovieCommentsObject>(server, () => Movies.CreateCommentsAsync("3", "nice"));
            Assert.Equal(("create_movie_comments", "3", "nice", "user-token"), (sent.Query["type"], sent.Form["movie_id"], sent.Form["c_text"], sent.Form["access_token"]));
            // Here the form's access_token is expected to hold Gate.ServerKey, and type travels in
            // the form, unlike the query-string type of the call above.
            sent = await Sent<TypeCodeObject>(server, () => Movies.CreateCommentsMoviesAsync("3", "nice", "", "rec.mp3"));
            Assert.Equal(("create_movie_comment", Gate.ServerKey, "rec.mp3"), (sent.Form["type"], sent.Form["access_token"], sent.Form["record"]));
            sent = await Sent<GetCommentsMoviesObject>(server, () => Movies.AddComment("3", "nice"));
            Assert.Equal(("comments", "3", Gate.ServerKey), (sent.Form["type"], sent.Form["post_id"], sent.Form["server_key"]));
            sent = await Sent<CommentReply>(server, () => Movies.CreateReplyAsync("3", "8", "yes"));
            Assert.Equal(("create_movie_replies", "8", "yes"), (sent.Query["type"], sent.Form["comment_id"], sent.Form["c_text"]));
            sent = await Sent<GetCommentsMoviesObject>(server, () => Movies.AddReplyComments("3", "8", "yes"));
            Assert.Equal(("add_comment_replies", "8"), (sent.Form["type"], sent.Form["comment_id"]));
            sent = await Sent<GetMovieCommentsObject>(server, () => Movies.GetCommentsAsync("3", "20", "0"));
            Assert.Equal(("get_movie_comments", "3", "20"), (sent.Query["type"], sent.Form["movie_id"], sent.Form["limit"]));
            // With only the movie id given, the form is expected to carry after_comment_id "0" and
            // comment_limit "20".
            sent = await Sent<GetCommentsMoviesObject>(server, () => Movies.GetCommentsMoviesAsync("3"));
            Assert.Equal(("get_movie_comments", "3", "0", "20"), (sent.Form["type"], sent.Form["id"], sent.Form["after_comment_id"], sent.Form["comment_limit"]));
            sent = await Sent<GetCommentsMoviesObject>(server, () => Movies.GetMoviesComment("3", "20", "hash"));
            Assert.Equal(("get_comments", "3", "hash"), (sent.Form["type"], sent.Form["movie_id"], sent.Form["hash"]));
            sent = await Sent<GetMovieRepliesObject>(server, () => Movies.GetReplyAsync("8", "20", "0"));
            Assert.Equal(("get_movie_replies", "8"), (sent.Query["type"], sent.Form["comment_id"]));
            // The first argument is sent as the form type, so the caller picks the action name.
            sent = await Sent<MessageObject>(server, () => Movies.EditComments("edit_comment", "8", "better"));
            Assert.Equal(("edit_comment", "8", "better"), (sent.Form["type"], sent.Form["id"], sent.Form["text"]));
            // The query type names the endpoint action, and a separate form field also named type
            // selects the delete operation, so both are checked.
            sent = await Sent<AddToLikeObject>(server, () => Movies.DeleteCommentAsync("3", "8"));
            Assert.Equal(("manage_movie_comment", "delete", "8"), (sent.Query["type"], sent.Form["type"], sent.Form["comment_id"]));
            sent = await Sent<AddToLikeObject>(server, () => Movies.LikeUnLikeCommentAsync("3", "8"));
            Assert.Equal(("like", "3"), (sent.Form["type"], sent.Form["movie_id"]));
            sent = await Sent<AddToLikeObject>(server, () => Movies.DisLikeUnDisLikeCommentAsync("3", "8"));
            Assert.Equal("dislike", sent.Form["type"]);
            sent = await Sent<TypeCodeObject>(server, () => Movies.DislikeComment("8", "name", "extra"));
            Assert.Equal(Gate.ServerKey, sent.Form["server_key"]);
        }

        [Fact]
        public async Task MovieRequests_GiveTheErrorObjectOfAnErrorAnswer()
        {
            using var server = Open(Error);

            // These four requests are all answered with Error and must each return code 400 and an
            // ErrorObject rather than their success type.
            foreach (var call in new Func<Task<(int, object)>>[] { () => Movies.GetMoviesAsync(), () => Movies.GetMovies("1", "0", "", "", ""), () => Movies.AddComment("3", "x"), () => Movies.GetCommentsMoviesAsync("3") })
            {
                var (code, result) = await call();
                Assert.Equal(400, code);
                Assert.Equal("refused", Assert.IsType<ErrorObject>(result).Errors.ErrorText);
            }
        }

        [Fact]
        public async Task MovieRequests_AreRefusedWhenTheGateIsShut()
        {
            using var server = Open();
            // Shutting the gate after Open leaves the stub running, so any request that got
            // through would show up in its log.
            Gate.Shut();

            foreach (var call in new Func<Task<(int, object)>>[] { () => Movies.GetMoviesAsync(), () => Movies.GetMovies("1", "0", "", "", ""), () => Movies.AddComment("3", "x"), () => Movies.GetCommentsMoviesAsync("3") })
                Assert.Equal(404, (await call()).Item1);
            Assert.Empty(server.Requests);
        }
    }
}
