/*
 * Checks that post requests reach the expected endpoint with the expected form fields and uploads.
 * Each call's result goes through Ok<T>, and Sent is then given the server, an ApiEndpoints URL
 * and field and value pairs to check against the request received. When a file belongs in that
 * request, Sent's result is passed to Uploaded with the field name and file. TempFile supplies the
 * upload files. The three tests cover making posts, reading feeds and single posts, and post
 * actions such as reactions, pins and live comments.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Posts;
using GaldaLia.Requests;
using Xunit;
using static GaldaLia.InitializeWoWonder;
using static GaldaLia.Tests.PaymentsPostsStoryChecks;

namespace GaldaLia.Tests
{
    public class PostsTests
    {
        /// <summary>
        /// Covers text posts with photo attachments, articles, raw post data, polls, votes, shares
        /// and live streams with thumbnails.
        /// </summary>
        [Fact]
        public async Task MakingPosts_PostsTextMediaPollsSharesAndLivePosts()
        {
            using var server = Open();
            var photo = TempFile(".jpg", new byte[] { 4, 5, 6 });
            // The postPhotos attachment type is the field name the upload check below expects the
            // photo to arrive under.
            var attachments = new ObservableCollection<Attachments> { new Attachments { FileUrl = photo, TypeAttachment = "postPhotos" } };

            Ok<AddPostObject>(await RequestsAsync.Posts.AddNewPostAsync("1", "1", "Normal", "Hello", "0", "", "", "", attachments, null, "", ""));
            Uploaded(Sent(server, ApiEndpoints.PostsUrl, ("time", Gate.ServerKey), ("postText", "Hello"), ("postPrivacy", "0")), "postPhotos", photo);
            // The photo was made with a .jpg extension, and the test expects image/jpeg as the
            // content type of the first uploaded file.
            Assert.Equal("image/jpeg", server.Last.Files[0].ContentType);
            Ok<AddPostObject>(await RequestsAsync.Posts.AddPost("Hi"));
            Sent(server, ApiEndpoints.PostsUrl, ("user_id", Gate.ServerKey), ("postText", "Hi"));
            Ok<AddPostObject>(await RequestsAsync.Posts.CreatePost("article", "Title", "Text", "https://a.example", "0", "", "", ""));
            Sent(server, ApiEndpoints.CreatePostUrl, ("s", Gate.ServerKey), (D(62351), "article"), (D(58545), "Title"));
            Ok<AddPostObject>(await RequestsAsync.Posts.SendPostData("Text", "a", "b", "c", "d"));
            Sent(server, ApiEndpoints.SendPostDataUrl, ("hash", Gate.ServerKey), ("text", "Text"), ("field4", "d"));
            Ok<AddPollPostObject>(await RequestsAsync.Posts.AddPoll("Which one?"));
            Sent(server, ApiEndpoints.PolePostUrl, ("user_id", Gate.ServerKey), ("poll_text", "Which one?"));
            Ok<GetPostReactionsObject>(await RequestsAsync.Posts.AddPollPostAsync("11"));
            Sent(server, ApiEndpoints.VotePollUrl, ("s", Gate.ServerKey), ("poll_id", "11"));
            Ok<ShareObject>(await RequestsAsync.Posts.SharePostToAsync("5", "1", "share", "Look"));
            // The share URL comes from Methods.GetApiUrl.GetUrlType rather than an ApiEndpoints
            // constant. The arguments map as "5" to post_id, "1" to id, "share" to type and "Look"
            // to text.
            Sent(server, Methods.GetApiUrl.GetUrlType("share"), ("id", "1"), ("text", "Look"), ("type", "share"), ("post_id", "5"));
            Ok<AddPostObject>(await RequestsAsync.Posts.CreateLiveAsync("stream-1"));
            Sent(server, ApiEndpoints.CreateLiveUrl, ("server_key", Gate.ServerKey), ("stream_name", "stream-1"));
            Ok<MessageObject>(await RequestsAsync.Posts.CreateLiveThumbnailAsync("5", photo));
            // The thumbnail is uploaded under field thumb, with the post id sent as post_id.
            Uploaded(Sent(server, ApiEndpoints.LiveThumbnailUrl, ("server_key", Gate.ServerKey), ("post_id", "5")), "thumb", photo);
        }

        /// <summary>
        /// Covers news feed, popular, boosted and live feeds, memories, single post data, post
        /// search and gif categories.
        /// </summary>
        [Fact]
        public async Task ReadingPosts_AsksForFeedsPostsAndGifCategories()
        {
            using var server = Open();

            Ok<GetGlobalPostsObject>(await RequestsAsync.Posts.GetGlobalPost("10", filter: "Following"));
            // The filter "Following" is expected to arrive as following set to yes, with type
            // get_news_feed added without being passed.
            Sent(server, ApiEndpoints.GlobalPostsUrl, ("s", Gate.ServerKey), ("limit", "10"), ("type", "get_news_feed"), ("following", "yes"));
            Ok<GetGlobalPostsObject>(await RequestsAsync.Posts.GetPopularPost("10", "20"));
            Sent(server, ApiEndpoints.PopularPostsUrl, ("limit", "10"), ("offset", "20"));
            Ok<GetGlobalPostsObject>(await RequestsAsync.Posts.GetBoostedPost());
            Sent(server, ApiEndpoints.BoostedPostsUrl, ("s", Gate.ServerKey));
            Ok<GetGlobalPostsObject>(await RequestsAsync.Posts.GetLivePost());
            Sent(server, ApiEndpoints.LivePostsUrl, ("s", Gate.ServerKey));
            Ok<GetLatestPostActiveObject>(await RequestsAsync.Posts.FetchMemoriesPostAsync());
            Sent(server, ApiEndpoints.MemoriesUrl, ("type", "all"));
            // The named addView argument arrives as add_view. The fetch list of four parts is sent
            // without being passed.
            Ok<GetPostDataObject>(await RequestsAsync.Posts.GetPostDataAsync("5", addView: "1"));
            Sent(server, ApiEndpoints.GetPostDataUrl, ("post_id", "5"), ("fetch", "post_data,post_comments,post_wondered_users,post_liked_users"), ("add_view", "1"));
            // Ok returns the result it checked, which lets the status be read and compared with
            // 200.
            Assert.Equal(200, Ok<GetPostDataObject>(await RequestsAsync.Posts.Get_Post_Data("5", "a")).Status);
            Sent(server, ApiEndpoints.GetPostData, ("access_token", Gate.ServerKey), ("post_id", "5"), ("type", "a"));
            Ok<GetGlobalPostsObject>(await RequestsAsync.Posts.SearchForPosts("10", "0", "1", "cats"));
            // The type user,page,group is sent though no such argument is given.
            Sent(server, ApiEndpoints.SearchPostsUrl, ("server_key", Gate.ServerKey), ("search_query", "cats"), ("type", "user,page,group"));
            Ok<GetGifCategoriesObject>(await RequestsAsync.Posts.GetGifCategories2("payload"));
            Sent(server, ApiEndpoints.GifCategoriesUrl, (D(62132), Gate.ServerKey), (D(60122), "payload"));
        }

        /// <summary>
        /// Covers like, react and reaction calls, reaction lists, pin, hide and delete, and the
        /// live comment checks.
        /// </summary>
        [Fact]
        public async Task PostActions_LikeReactPinHideDeleteAndCheckLiveComments()
        {
            using var server = Open();
            var clip = TempFile(".png", new byte[] { 7, 8 });

            Ok<MessageObject>(await RequestsAsync.Posts.PostActionsAsync("5", "like"));
            Sent(server, ApiEndpoints.PostActionsUrl, ("s", Gate.ServerKey), ("post_id", "5"), ("action", "like"));
            // PostActions and Reaction both go to ApiEndpoints.PostActions, which is a different
            // endpoint from PostActionsUrl used by PostActionsAsync just above.
            Ok<SharePostToObject>(await RequestsAsync.Posts.PostActions("5", "react", "2", ""));
            Sent(server, ApiEndpoints.PostActions, ("server_key", Gate.ServerKey), ("type", "react"), ("reaction", "2"));
            Ok<PostActionsObject>(await RequestsAsync.Posts.PostAction("5", "like", "1", "post", "data"));
            Sent(server, ApiEndpoints.LikePosts, ("hash", Gate.ServerKey), ("type", "like"), ("target", "post"));
            Ok<PostReactionsObject>(await RequestsAsync.Posts.Reaction("5", "0", "1", "Like", "1"));
            // Reaction sends the server key twice, as both server_key and access_token.
            Sent(server, ApiEndpoints.PostActions, ("server_key", Gate.ServerKey), ("access_token", Gate.ServerKey), ("user_id", "1"), ("reaction", "1"));
            Ok<GetPostReactionsObject>(await RequestsAsync.Posts.GetPostReactionsAsync("5", typeReaction: "love"));
            // The typeReaction argument arrives as type, and the reaction list 1 to 6 is sent in
            // fetch without being passed.
            Sent(server, ApiEndpoints.PostReactionsUrl, ("post_id", "5"), ("type", "love"), ("fetch", "1,2,3,4,5,6"));
            Ok<MessageObject>(await RequestsAsync.Posts.AddPinPost("5"));
            Sent(server, ApiEndpoints.SetPinPost, ("hash", Gate.ServerKey), ("post_id", "5"));
            Ok<MessageObject>(await RequestsAsync.Posts.HidePostAsync("5"));
            Sent(server, ApiEndpoints.HidePostUrl, ("server_key", Gate.ServerKey), ("post_id", "5"));
            Ok<MessageObject>(await RequestsAsync.Posts.DeletePost());
            Sent(server, ApiEndpoints.DeletePostUrl, ("s", Gate.ServerKey));
            Ok<MessageObject>(await RequestsAsync.Posts.DeleteLiveAsync("5"));
            Sent(server, ApiEndpoints.DeleteLiveUrl, ("post_id", "5"));
            Ok<CheckCommentsLiveObject>(await RequestsAsync.Posts.CheckCommentsLive("photo", "hash", "comment", "k", "9", "user", "album"));
            // The seven-argument overload goes to WatchAdsUrl. Its first, third, fifth and seventh
            // arguments arrive as page, live_comment, comment_id and album_id.
            Sent(server, ApiEndpoints.WatchAdsUrl, ("page", "photo"), ("live_comment", "comment"), ("comment_id", "9"), ("album_id", "album"));
            // The two-argument overload posts to CommentsLiveUrl and uploads the clip file with
            // the text.
            Ok<CheckCommentsLiveObject>(await RequestsAsync.Posts.CheckCommentsLive("Nice", clip));
            Uploaded(Sent(server, ApiEndpoints.CommentsLiveUrl, (D(57628), Gate.ServerKey), (D(63085), "Nice")), D(57406), clip);
            Ok<CheckCommentsLiveObject>(await RequestsAsync.Posts.CheckCommentsLive22("Nice"));
            Sent(server, ApiEndpoints.CommentsLiveUrl, (D(58301), Gate.ServerKey), (D(59808), "Nice"));
            // The async variant uses LiveCommentsUrl, a different endpoint from CommentsLiveUrl,
            // and sends post_id, page and limit.
            Ok<CheckCommentsLiveObject>(await RequestsAsync.Posts.CheckCommentsLiveAsync("5", "1", "10", "0"));
            Sent(server, ApiEndpoints.LiveCommentsUrl, ("post_id", "5"), ("page", "1"), ("limit", "10"));
        }
    }
}
