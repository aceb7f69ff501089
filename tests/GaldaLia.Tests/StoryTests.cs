/*
 * Runs the story request methods against one local server in order: create, read, view, react and
 * delete. Each awaited call is unwrapped by Ok and followed by a Sent check of its endpoint and
 * form fields. GetUserStoriesAsync, GetStoryByIdAsync and DeleteStoryAsync are expected to return
 * the raw reply text, equal to OkJson. The other methods return parsed objects.
 */
using System.Threading.Tasks;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Story;
using GaldaLia.Requests;
using Xunit;
using static GaldaLia.InitializeWoWonder;
using static GaldaLia.Tests.PaymentsPostsStoryChecks;

namespace GaldaLia.Tests
{
    public class StoryTests
    {
        [Fact]
        public async Task Stories_CreateReadViewReactAndDelete()
        {
            using var server = Open();
            var picture = TempFile(".jpg", new byte[] { 9, 10 });

            // The picture is expected under the upload field file, with file_type image and title
            // Title in the form.
            Ok<CreateStoryObject>(await RequestsAsync.Story.CreateStoryAsync("Title", "Text", picture, "image", ""));
            Uploaded(Sent(server, ApiEndpoints.StoryPost, ("server_key", Gate.ServerKey), ("title", "Title"), ("file_type", "image")), "file", picture);
            Assert.Equal(OkJson, Ok<string>(await RequestsAsync.Story.GetUserStoriesAsync()));
            // With no arguments, limit 15 and offset 0 are expected as defaults.
            Sent(server, ApiEndpoints.UserStoriesPost, ("server_key", Gate.ServerKey), ("limit", "15"), ("offset", "0"));
            Ok<GetUserStoriesObject>(await RequestsAsync.Story.GetUserStories("3", "1"));
            Sent(server, ApiEndpoints.UserStories, ("access_token", Gate.ServerKey), ("story_id", "3"), ("user_id", "1"));
            Assert.Equal(OkJson, Ok<string>(await RequestsAsync.Story.GetStoryByIdAsync("3")));
            Sent(server, ApiEndpoints.StoryByIdPost, ("story_id", "3"));
            Ok<GetStoryByIdObject>(await RequestsAsync.Story.GetStoryById("3"));
            // The typed GetStoryById puts the server key under user_id, while GetStoryByIdAsync
            // asserts only story_id.
            Sent(server, ApiEndpoints.GetStoryById, ("user_id", Gate.ServerKey), ("story_id", "3"));
            Ok<StoryViewersObject>(await RequestsAsync.Story.GetStoryViewsAsync("3"));
            // Story viewers are requested with the default limit of 15.
            Sent(server, ApiEndpoints.StoryViewsPost, ("story_id", "3"), ("limit", "15"));
            Ok<StoryViewsObject>(await RequestsAsync.Story.CreateStoryView("3", "image", "h"));
            Sent(server, ApiEndpoints.CreateStoryView, ("story_id", "3"), ("type", "image"), ("hash", "h"));
            Ok<StoryViewersObject>(await RequestsAsync.Story.ReactStoryAsync("3", "2"));
            Sent(server, ApiEndpoints.ReactStoryPost, ("story_id", "3"), ("reaction", "2"));
            Assert.Equal(OkJson, Ok<string>(await RequestsAsync.Story.DeleteStoryAsync("3")));
            // DeleteStoryAsync and DeleteStory both hit ApiEndpoints.DeleteStory, but the server
            // key goes under server_key in the first and user_id in the second.
            Sent(server, ApiEndpoints.DeleteStory, ("server_key", Gate.ServerKey), ("story_id", "3"));
            Ok<MessageObject>(await RequestsAsync.Story.DeleteStory("3"));
            Sent(server, ApiEndpoints.DeleteStory, ("user_id", Gate.ServerKey), ("story_id", "3"));
            Ok<MessageObject>(await RequestsAsync.Story.DeleteUserStory("3", "1"));
            // DeleteUserStory is checked only for story 3 and user 1; no server key field is
            // asserted.
            Sent(server, ApiEndpoints.DeleteUserStory, ("story_id", "3"), ("user_id", "1"));
        }
    }
}
