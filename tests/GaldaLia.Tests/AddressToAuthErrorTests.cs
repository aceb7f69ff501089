using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Posts;
using GaldaLia.Requests;
using Stubs;
using Xunit;

namespace GaldaLia.Tests
{
    /// <summary>
    /// The error paths of the Address, Advertise, Album, Article and Auth requests.
    /// </summary>
    public class AddressToAuthErrorTests
    {
        /// <summary>
        /// Covers every URL the calls below reach, including the two article listings; the last URL
        /// is built from WebsiteUrl and Current.Client.GetArticles rather than taken from
        /// ApiEndpoints.
        /// </summary>
        private static string[] Endpoints() => new[]
        {
            InitializeWoWonder.ApiEndpoints.AddressUrl, InitializeWoWonder.ApiEndpoints.AdsApi, InitializeWoWonder.ApiEndpoints.AlbumUrl, InitializeWoWonder.ApiEndpoints.Albums,
            InitializeWoWonder.ApiEndpoints.ArticleCommentsUrl, InitializeWoWonder.ApiEndpoints.ArticlesUrl, InitializeWoWonder.ApiEndpoints.PostArticles, InitializeWoWonder.ApiEndpoints.DeleteUserUrl,
            InitializeWoWonder.ApiEndpoints.CreateNewAccountWoWonderUrl, InitializeWoWonder.WebsiteUrl + Current.Client.GetArticles,
        };

        /// <summary>
        /// Built afresh for each test, so the image file is written again each time; the same
        /// one-byte file serves both the advertise upload and the album attachment.
        /// </summary>
        private static List<Func<Task<(int, object)>>> Calls()
        {
            var image = Path.Combine(Gate.TempFolder, "error-3.jpg");
            File.WriteAllBytes(image, new byte[] { 7 });
            var attachments = new ObservableCollection<Attachments> { new Attachments { FileUrl = image, TypeAttachment = "postPhotos" } };
            return new List<Func<Task<(int, object)>>>
            {
                () => RequestsAsync.Address.GetAddressListAsync(),
                () => RequestsAsync.Advertise.CreateAdvertiseAsync(new Dictionary<string, string>(), image),
                () => RequestsAsync.Advertise.GetAdvertisePost(),
                () => RequestsAsync.Album.CreateAlbumAsync("Trip", attachments),
                () => RequestsAsync.Album.GetAlbumsAsync("4"),
                () => RequestsAsync.Album.GetAlbumsTaskAsync("Summer", "Beach", "0", "token-3"),
                () => RequestsAsync.Article.PostCommentAsync("3", "Nice"),
                () => RequestsAsync.Article.AddCommentAsync("article", "3", "Nice"),
                () => RequestsAsync.Auth.DeleteUserAsync("secret"),
                () => RequestsAsync.Auth.PostCreatNewUserAsync("ann@example.org", "ann", "secret", "secret", "female"),
            };
        }

        [Fact]
        public async Task AnErrorAnswer_GivesTheErrorObject()
        {
            using var server = Gate.Open();
            Current.AccessToken = RequestSent.Token;
            foreach (var endpoint in Endpoints())
                server.Answer(Gate.PathOf(endpoint), "{\"api_status\":400,\"errors\":{\"error_id\":\"5\",\"error_text\":\"Refused\"}}");

            var calls = Calls();
            // The two listings are added only in this test: in the shut-gate test, GetArticles
            // throws instead of returning a code, so it cannot join the shared list there.
            calls.Add(async () => await RequestsAsync.Article.GetArticles("0"));
            calls.Add(async () => await RequestsAsync.Article.GetArticlesAsync());
            foreach (var call in calls)
            {
                var (code, error) = await call();
                // Each call must give code 400 and an ErrorObject carrying the canned error_text,
                // compared as one tuple so either mismatch fails.
                Assert.Equal((400, "Refused"), (code, Assert.IsType<ErrorObject>(error).Errors.ErrorText));
            }
        }

        [Fact]
        public async Task WithTheGateShut_RequestsGiveTheRefusalAndSendNothing()
        {
            using var server = Gate.Open();
            Current.AccessToken = RequestSent.Token;
            foreach (var endpoint in Endpoints())
                server.Answer(Gate.PathOf(endpoint), "{\"api_status\":200}");
            Gate.Shut();

            foreach (var call in Calls())
                Assert.Equal(404, (await call()).Item1);
            // GetArticles is expected to throw on the refusal rather than return a (code, object)
            // pair.
            await Assert.ThrowsAsync<Exception>(() => RequestsAsync.Article.GetArticles("0"));

            // Proves the refusal happened before sending: the server must have recorded no request
            // at all.
            Assert.Empty(server.Requests);
        }
    }

    /// <summary>
    /// Checks what the stand-in server got from a request and what the request gave back.
    /// </summary>
    internal static class RequestSent
    {
        /// <summary>
        /// Tests set Current.AccessToken to this value, and Answered checks the access_token query
        /// against it.
        /// </summary>
        internal const string Token = "token-3";

        // The request answered 200 with a T, and went to the endpoint with the access token and these form fields (name, value, name, value …).
        internal static async Task<T> Answered<T>(ApiServer server, Task<(int, object)> call, string endpoint, params string[] fields)
        {
            var (code, respond) = await call;
            Assert.Equal(200, code);
            Assert.Equal(Gate.PathOf(endpoint), server.Last.Path);
            // Only endpoints ending in access_token= carry the token in the query, so only those
            // are checked for it.
            if (endpoint.EndsWith("access_token="))
                Assert.Equal(Token, server.Last.Query["access_token"]);
            // Fields come in name, value pairs: ("type", "create") asserts that Form["type"]
            // equals "create".
            for (var i = 0; i < fields.Length; i += 2)
                Assert.Equal(fields[i + 1], server.Last.Form[fields[i]]);
            // Fails unless the parsed answer is exactly of type T, and returns it typed for the
            // caller's own asserts.
            return Assert.IsType<T>(respond);
        }

        /// <summary>
        /// The last request must have carried exactly one uploaded file, with this field name, file
        /// name, content type and byte content.
        /// </summary>
        internal static void File(ApiServer server, string field, string fileName, string contentType, byte[] content)
        {
            var file = Assert.Single(server.Last.Files);
            Assert.Equal((field, fileName, contentType), (file.Field, file.FileName, file.ContentType));
            Assert.Equal(content, file.Content);
        }
    }
}
