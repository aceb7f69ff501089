/*
 * Checks the advertising requests against a local answering server: an ad is created from a name
 * field and an image file, then advertised posts are listed, each time confirming the endpoint,
 * the form fields sent and the parsed result.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using GaldaLia.Classes.Advertise;
using GaldaLia.Classes.Posts;
using GaldaLia.Requests;
using Xunit;

namespace GaldaLia.Tests
{
    public class AdvertiseTests
    {
        [Fact]
        public async Task Ads_AreCreatedWithTheirFileAndAnAdvertisedPostIsFetched()
        {
            using var server = Gate.Open();
            Current.AccessToken = RequestSent.Token;
            var endpoint = InitializeWoWonder.ApiEndpoints.AdsApi;
            var image = Path.Combine(Gate.TempFolder, "ad-3.png");
            File.WriteAllBytes(image, new byte[] { 1, 2, 3 });
            server.Answer(Gate.PathOf(endpoint), "{\"api_status\":200,\"data\":{\"post_id\":\"12\"}}");

            // The dictionary entry becomes the "name" form field, sent beside the server key and
            // the fixed "upload_and_create" type.
            var ad = await RequestSent.Answered<CreateAdvertiseObject>(server, RequestsAsync.Advertise.CreateAdvertiseAsync(new Dictionary<string, string> { ["name"] = "Sale" }, image), endpoint,
                "server_key", Gate.ServerKey, "type", "upload_and_create", "name", "Sale");
            Assert.Equal("12", ad.Data.Value.PostClass.PostId);
            RequestSent.File(server, "file", "ad-3.png", "image/png", new byte[] { 1, 2, 3 });

            // Re-answering the same endpoint with an array lets the listing parse into PostObject;
            // the call's first argument arrives as limit "4", the second as offset "2".
            server.Answer(Gate.PathOf(endpoint), "{\"api_status\":200,\"data\":[{\"post_id\":\"13\"}]}");
            var posts = await RequestSent.Answered<PostObject>(server, RequestsAsync.Advertise.GetAdvertisePost("4", "2"), endpoint,
                "server_key", Gate.ServerKey, "type", "get_all", "limit", "4", "offset", "2");
            Assert.Equal("13", posts.Data[0].PostId);
        }
    }
}
