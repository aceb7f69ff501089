/*
 * Drives the album requests against one answered endpoint. Creating an album and adding images
 * each upload the attachment file under its TypeAttachment name, and listing albums and posts by
 * type reuse that endpoint. One listing goes to the separate Albums endpoint with an explicit
 * access token.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using GaldaLia.Classes.Album;
using GaldaLia.Classes.Posts;
using GaldaLia.Requests;
using Xunit;

namespace GaldaLia.Tests
{
    public class AlbumTests
    {
        [Fact]
        public async Task Albums_AreCreatedFilledWithImagesAndListedWithPostsByType()
        {
            using var server = Gate.Open();
            Current.AccessToken = RequestSent.Token;
            var endpoint = InitializeWoWonder.ApiEndpoints.AlbumUrl;
            var image = Path.Combine(Gate.TempFolder, "album-3.jpg");
            File.WriteAllBytes(image, new byte[] { 4, 5, 6 });
            // The attachment's TypeAttachment "postPhotos" becomes the multipart field name
            // checked below, and the ".jpg" file is expected as "image/jpeg".
            var attachments = new ObservableCollection<Attachments> { new Attachments { FileUrl = image, TypeAttachment = "postPhotos" } };
            server.Answer(Gate.PathOf(endpoint), "{\"api_status\":200,\"data\":{\"post_id\":\"21\"}}");

            var album = await RequestSent.Answered<CreateAlbumObject>(server, RequestsAsync.Album.CreateAlbumAsync("Trip", attachments), endpoint,
                "hash", Gate.ServerKey, "App_Language", ResourceStringDecoder.DecodeString("", 63713), "album_name", "Trip");
            Assert.Equal("21", album.Data.PostId);
            RequestSent.File(server, "postPhotos", "album-3.jpg", "image/jpeg", new byte[] { 4, 5, 6 });

            // The same attachments are sent again, so the identical file part is expected a second
            // time.
            await RequestSent.Answered<CreateAlbumObject>(server, RequestsAsync.Album.AddImageToAlbumAsync("21", attachments), endpoint,
                "hash", Gate.ServerKey, "App_Language", ResourceStringDecoder.DecodeString("", 60783), "post_id", "21");
            RequestSent.File(server, "postPhotos", "album-3.jpg", "image/jpeg", new byte[] { 4, 5, 6 });

            // No new answer is registered, so the one from the creation step still serves this
            // endpoint. Only the user id is given, so limit "15" and offset "0" are the values
            // sent, and the server key is itself a field name whose value is "true".
            album = await RequestSent.Answered<CreateAlbumObject>(server, RequestsAsync.Album.GetAlbumsAsync("4"), endpoint,
                Gate.ServerKey, "true", "user_id", "4", "limit", "15", "offset", "0");
            Assert.Equal("21", album.Data.PostId);

            server.Answer(Gate.PathOf(InitializeWoWonder.ApiEndpoints.Albums), "{\"api_status\":200,\"data\":{\"post_id\":\"22\"}}");
            // This overload takes its access token as an argument and sends it as a form field,
            // here "token-5".
            album = await RequestSent.Answered<CreateAlbumObject>(server, RequestsAsync.Album.GetAlbumsTaskAsync("Summer", "Beach", "0", "token-5"), InitializeWoWonder.ApiEndpoints.Albums,
                "server_key", Gate.ServerKey, "title", "Summer", "description", "Beach", "privacy", "0", "access_token", "token-5");
            Assert.Equal("22", album.Data.PostId);

            server.Answer(Gate.PathOf(endpoint), "{\"api_status\":200,\"data\":[{\"post_id\":\"23\"}]}");
            var posts = await RequestSent.Answered<PostObject>(server, RequestsAsync.Album.GetPostByTypeAsync("4", "photos", "10", "3"), endpoint,
                Gate.ServerKey, "true", "user_id", "4", "type", "photos", "limit", "10", "offset", "3");
            Assert.Equal("23", posts.Data[0].PostId);
        }
    }
}
