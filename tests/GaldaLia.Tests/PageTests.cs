/*
 * Checks that each page request sends the expected query type, form fields and uploaded files to a
 * local test server, and that error answers and a shut gate are handled. Each test opens a server
 * with Open and runs one request at a time through Sent<T>. The assertions then read the Query,
 * Form and Files of the object it gives back, and the type argument names what the call is
 * expected to return. Tests that upload share page-picture.png in Gate.TempFolder and rewrite it
 * first. The last two tests use the Error answer or shut the Gate, so they check failure paths
 * instead of request shape.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Page;
using Newtonsoft.Json.Linq;
using Xunit;
using static GaldaLia.Tests.MoviesTests;
using Page = GaldaLia.Requests.RequestsAsync.Page;

namespace GaldaLia.Tests
{
    public class PageTests
    {
        /// <summary>
        /// Covers create, update, avatar, cover, delete and read. Calls with similar names check
        /// different request shapes: CreateAPage puts create_page in the query, while
        /// CreatePageAsync puts create in the form next to the PostPageActions key.
        /// </summary>
        [Fact]
        public async Task Pages_AreCreatedEditedGivenAvatarAndCoverDeletedAndRead()
        {
            using var server = Open();
            // The three bytes written here are what the avatar upload assertion compares against,
            // so changing them means changing the expected Content array and the length of 3
            // checked later.
            var file = Path.Combine(Gate.TempFolder, "page-picture.png");
            File.WriteAllBytes(file, new byte[] { 1, 2, 3 });

            var sent = await Sent<CreatePageObject>(server, () => Page.CreateAPage("shop", "Shop", "about", "2"));
            // A tuple is compared as one value, so a single wrong field fails the whole assertion
            // and the message shows every field side by side.
            Assert.Equal(("create_page", Gate.ServerKey, "shop", "2"), (sent.Query["type"], sent.Form["server_key"], sent.Form["page_name"], sent.Form["page_category"]));
            // The description argument comes third in CreateAPage but last here, and the check
            // confirms "about" still lands in page_description, with "user-token" as the access
            // token.
            sent = await Sent<CreatePageObject>(server, () => Page.CreatePageAsync("shop", "Shop", "2", "about"));
            Assert.Equal((ApiGetSet.PostPageActions, "create", "user-token", "about"), (sent.Form[ApiGetSet.GetKey], sent.Form["type"], sent.Form["access_token"], sent.Form["page_description"]));
            // The dictionary-first overload sends update_page_data in the query and the id as
            // page_id. The server key goes in s, and each dictionary entry becomes its own form
            // field.
            sent = await Sent<MessageObject>(server, () => Page.UpdatePageDataAsync(new Dictionary<string, string> { ["page_title"] = "New" }, "4"));
            Assert.Equal(("update_page_data", Gate.ServerKey, "New", "4"), (sent.Query["type"], sent.Form["s"], sent.Form["page_title"], sent.Form["page_id"]));
            // The id-first overload of the same name sends update_setting in the form instead, so
            // the two overloads reach different actions despite sharing a name.
            sent = await Sent<UpdatePageObject>(server, () => Page.UpdatePageDataAsync("4", new Dictionary<string, string> { ["page_title"] = "New" }));
            Assert.Equal(("update_setting", Gate.ServerKey, "New"), (sent.Form["type"], sent.Form["s"], sent.Form["page_title"]));
            sent = await Sent<MessageObject>(server, () => Page.UpdatePageAvatar("4", file));
            // The upload goes under field avatar with an image/png content type for the .png file,
            // and the server key travels as user_id. GetFileName strips the folder from whatever
            // path the upload reported.
            Assert.Equal(("avatar", "page-picture.png", "image/png", Gate.ServerKey), (sent.Files[0].Field, Path.GetFileName(sent.Files[0].FileName), sent.Files[0].ContentType, sent.Form["user_id"]));
            Assert.Equal(new byte[] { 1, 2, 3 }, sent.Files[0].Content);
            sent = await Sent<UpdatePageObject>(server, () => Page.UpdatePageAvatarAsync("4", file));
            // Here FileName is compared without Path.GetFileName, so this variant must send only
            // the bare name. The content length must equal the three bytes written above.
            Assert.Equal(("set_avatar", "4", "page-picture.png", 3), (sent.Form["type"], sent.Form["page_id"], sent.Files[0].FileName, sent.Files[0].Content.Length));
            sent = await Sent<MessageObject>(server, () => Page.UpdatePageCoverAsync("4", file));
            Assert.Equal(("cover", "page-picture.png", "4"), (sent.Files[0].Field, Path.GetFileName(sent.Files[0].FileName), sent.Form["page_id"]));
            sent = await Sent<MessageObject>(server, () => Page.DeletePage("4"));
            Assert.Equal(("delete_page", "4"), (sent.Query["type"], sent.Form["page_id"]));
            // The second argument ends up as the password form field, alongside type delete.
            sent = await Sent<DeletePageObject>(server, () => Page.DeletePageAsync("4", "secret"));
            Assert.Equal(("delete", "secret"), (sent.Form["type"], sent.Form["password"]));
            sent = await Sent<GetPageDataObject>(server, () => Page.GetPageData("4"));
            Assert.Equal(("get_page_data", Gate.ServerKey, "4"), (sent.Query["type"], sent.Form["access_token"], sent.Form["page_id"]));
            sent = await Sent<GetPageObject>(server, () => Page.GetPageDataAsync("4"));
            // Unlike GetPageData, which sends the server key as access_token, this async variant
            // sends it as user_id.
            Assert.Equal((ApiGetSet.GetPageData, Gate.ServerKey), (sent.Form[ApiGetSet.GetKey], sent.Form["user_id"]));
        }

        /// <summary>
        /// Covers listing own, liked, recommended, category and boosted pages, boosting one, and
        /// the raw execute_request call.
        /// </summary>
        [Fact]
        public async Task Pages_AreFoundAndBoosted()
        {
            using var server = Open();

            var sent = await Sent<ListPagesObject>(server, () => Page.GetMyPages("0", "20"));
            // With offset and limit given, my_pages appears both as the query type and the form
            // type. Only the second argument, "20", is checked as limit.
            Assert.Equal(("my_pages", "my_pages", "20"), (sent.Query["type"], sent.Form["type"], sent.Form["limit"]));
            // The parameterless overload uses a different type, get_my_pages, and sends the server
            // key as server_key.
            sent = await Sent<GetMyPagesObject>(server, () => Page.GetMyPages());
            Assert.Equal(("get_my_pages", Gate.ServerKey), (sent.Query["type"], sent.Form["server_key"]));
            sent = await Sent<MyPagesObject>(server, () => Page.GetMyPagesAsync("0", "20"));
            // The async variant marks its listing with mine set to "1" instead of sending a type.
            Assert.Equal((ApiGetSet.GetPages, "1"), (sent.Form[ApiGetSet.GetKey], sent.Form["mine"]));
            sent = await Sent<LikedPagesObject>(server, () => Page.GetLikedPagesAsync("9", "0", "20"));
            Assert.Equal((ApiGetSet.GetLikedPages, "9"), (sent.Form[ApiGetSet.GetKey], sent.Form["user_id"]));
            sent = await Sent<GetRecommendedPagesObject>(server, () => Page.GetRecommendedPagesAsync("20", "0"));
            Assert.Equal(ApiGetSet.GetRecommendedPages, sent.Form[ApiGetSet.GetKey]);
            sent = await Sent<PagesByCategoryObject>(server, () => Page.GetPagesByCategoryAsync("2", "20", "0"));
            Assert.Equal((ApiGetSet.GetPagesByCategory, "2"), (sent.Form[ApiGetSet.GetKey], sent.Form["category"]));
            sent = await Sent<GetBoostedPagesObject>(server, () => Page.GetBoostedPagesAsync());
            // The access token for boosted pages is read from the query, not the form as in most
            // other calls here.
            Assert.Equal((ApiGetSet.GetBoostedPages, "user-token"), (sent.Form[ApiGetSet.GetKey], sent.Query["access_token"]));
            sent = await Sent<PageBoostedObject>(server, () => Page.BoostPageAsync("4"));
            Assert.Equal(("boost", "4"), (sent.Form["type"], sent.Form["page_id"]));
            // ExecuteRequest gives back a raw JObject. Its arguments map in order to target_id,
            // page and filter.
            sent = await Sent<JObject>(server, () => Page.ExecuteRequest("4", "2", "all"));
            Assert.Equal(("execute_request", "4", "2", "all"), (sent.Query["type"], sent.Form["target_id"], sent.Form["page"], sent.Form["filter"]));
        }

        [Fact]
        public async Task PageMembers_LikeJoinAreListedMadeAdminAndInvited()
        {
            using var server = Open();

            // The second argument becomes the form type ("like") while the query type stays
            // like_page, so the two type values differ.
            var sent = await Sent<MessageObject>(server, () => Page.LikePage("4", "like"));
            Assert.Equal(("like_page", "like", Gate.ServerKey), (sent.Query["type"], sent.Form["type"], sent.Form["server_key"]));
            sent = await Sent<LikePageObject>(server, () => Page.LikePageAsync("4"));
            // The type is read through Constant.Type here, while most checks elsewhere use the
            // literal "type".
            Assert.Equal((ApiGetSet.PostPageActions, "like", "4"), (sent.Form[ApiGetSet.GetKey], sent.Form[Constant.Type], sent.Form["page_id"]));
            sent = await Sent<GetPageMembersObject>(server, () => Page.GetPageMembers("4"));
            Assert.Equal(("get_page_members", "4"), (sent.Query["type"], sent.Form["page_id"]));
            sent = await Sent<GetNotInPageMembersObject>(server, () => Page.GetNotInPageMembersAsync("4"));
            Assert.Equal("not_in_page_members", sent.Form["type"]);
            sent = await Sent<MakePageAdminObject>(server, () => Page.MakePageAdminAsync("4", "9"));
            Assert.Equal(("update_admin", "9"), (sent.Form["type"], sent.Form["user_id"]));
            sent = await Sent<AddPageObject>(server, () => Page.PageAddAsync("4", "9"));
            // A single user id still goes under the plural field user_ids.
            Assert.Equal(("add", "9"), (sent.Form["type"], sent.Form["user_ids"]));
            sent = await Sent<GetInvitesObject>(server, () => Page.GetInvites("20", "0"));
            Assert.Equal(("get_invites", Gate.ServerKey, "20"), (sent.Query["type"], sent.Form["access_token"], sent.Form["limit"]));
            // No limit is passed, yet the form must carry limit 20.
            sent = await Sent<NotInPageObject>(server, () => Page.GetInvitesAsync());
            Assert.Equal((ApiGetSet.GetNotInPage, "20"), (sent.Form[ApiGetSet.GetKey], sent.Form["limit"]));
            sent = await Sent<InviteToLikePageObject>(server, () => Page.GetInviteLikedPage("4", "20", "0"));
            Assert.Equal(("page_invite_list", "4"), (sent.Form["type"], sent.Form["id"]));
            // Only the name_or_username field is checked for this call.
            sent = await Sent<LikePageResult>(server, () => Page.GetInviteLikedPageByName("ann", "4"));
            Assert.Equal("ann", sent.Form["name_or_username"]);
            sent = await Sent<SuccessObject>(server, () => Page.InvitePages("4", "9"));
            Assert.Equal(("invite_pages", "9", Gate.ServerKey), (sent.Query["type"], sent.Form["friend_id"], sent.Form["access_token"]));
        }

        /// <summary>
        /// Covers rating, reviews, rating lookups and reports, each in a plain and an async form
        /// with differing field names.
        /// </summary>
        [Fact]
        public async Task Pages_AreRatedReviewedAndReported()
        {
            using var server = Open();

            var sent = await Sent<RatePageObject>(server, () => Page.RatePage("4", "5", "good"));
            Assert.Equal(("rate_page", "4", "5", "good"), (sent.Query["type"], sent.Form["node_id"], sent.Form["rating_value"], sent.Form["review"]));
            sent = await Sent<ReportAndRatePageObject>(server, () => Page.RatePageAsync("4", "5", "good"));
            // The async variant renames the fields: the rating goes as val and the text as
            // review_text, where RatePage used rating_value and review.
            Assert.Equal(("add_review", "5", "good"), (sent.Form["type"], sent.Form["val"], sent.Form["review_text"]));
            sent = await Sent<CodeObject>(server, () => Page.CreatePageRatingAsync("4", "good"));
            Assert.Equal(("create_page_rating", "4", Gate.ServerKey), (sent.Query["type"], sent.Form["recipient_id"], sent.Form["user_id"]));
            sent = await Sent<ReviewsPageObject>(server, () => Page.ReviewsPage("4", "20", "0"));
            Assert.Equal(("get_page_ratings", "4"), (sent.Query["type"], sent.Form["id"]));
            sent = await Sent<GetPageReviewsObject>(server, () => Page.GetReviewsAsync("4", "0"));
            // GetReviewsAsync receives no limit, but the form must carry 25, unlike the 20 used by
            // other listings.
            Assert.Equal(("get_reviews", "25"), (sent.Form["type"], sent.Form["limit"]));
            // Only the type and recipient_id are checked. The second argument "x" is not asserted
            // anywhere.
            sent = await Sent<MessageObject>(server, () => Page.GetPageRatingAsync("4", "x"));
            Assert.Equal(("get_page_rating", "4"), (sent.Query["type"], sent.Form["recipient_id"]));
            sent = await Sent<CodeObject>(server, () => Page.ReportPage("4", "spam"));
            Assert.Equal(("report_page", "spam"), (sent.Query["type"], sent.Form["text"]));
            sent = await Sent<ReportAndRatePageObject>(server, () => Page.ReportPageAsync("4", "spam"));
            Assert.Equal(("report", "spam"), (sent.Form["type"], sent.Form["message"]));
        }

        /// <summary>
        /// With the server answering Error, each call in the list must yield status 400 and an
        /// ErrorObject whose text is "refused". Typing the array as Func&lt;Task&lt;(int,
        /// object)&gt;&gt; requires each listed call to return that tuple shape.
        /// </summary>
        [Fact]
        public async Task PageRequests_GiveTheErrorObjectOfAnErrorAnswer()
        {
            using var server = Open(Error);
            var file = Path.Combine(Gate.TempFolder, "page-picture.png");
            // One byte is enough here because only the error answer is checked, not the uploaded
            // content.
            File.WriteAllBytes(file, new byte[] { 1 });

            foreach (var call in new Func<Task<(int, object)>>[] { () => Page.GetMyPages("0", "20"), () => Page.GetMyPages(), () => Page.GetInviteLikedPage("4", "20", "0"), () => Page.UpdatePageAvatarAsync("4", file), () => Page.UpdatePageCoverAsync("4", file), () => Page.LikePageAsync("4"), () => Page.CreatePageRatingAsync("4", "x") })
            {
                var (code, result) = await call();
                Assert.Equal(400, code);
                // Assert.IsType both checks the runtime type and returns the cast object, so
                // ErrorText is reached only when the type matches.
                Assert.Equal("refused", Assert.IsType<ErrorObject>(result).Errors.ErrorText);
            }
        }

        /// <summary>
        /// Calls report a shut gate in different ways: the Code field, the apiStatus field, 403
        /// instead of 404, or a thrown exception. The final check shows none of them reached the
        /// server.
        /// </summary>
        [Fact]
        public async Task PageRequests_AreRefusedWhenTheGateIsShut()
        {
            using var server = Open();
            Gate.Shut();

            Assert.Equal(404, (await Page.GetMyPages("0", "20")).Code);
            Assert.Equal(404, (await Page.GetMyPages()).apiStatus);
            Assert.Equal(404, (await Page.RatePage("4", "5", "good")).apiStatus);
            Assert.Equal(403, (await Page.LikePageAsync("4")).Code);
            // xUnit's ThrowsAsync<Exception> requires the thrown type to be exactly Exception, so
            // a subclass would fail this assertion.
            await Assert.ThrowsAsync<Exception>(() => Page.CreatePageRatingAsync("4", "x"));
            Assert.Empty(server.Requests);
        }
    }
}
