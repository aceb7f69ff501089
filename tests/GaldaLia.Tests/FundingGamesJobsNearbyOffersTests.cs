/*
 * Checks the funding, games, jobs, nearby and offers groups of RequestsAsync against a local
 * ApiServer, with one test per area. Each call goes through the Ok helper, which sets the canned
 * reply for an endpoint, runs the request, requires code 200 at that path and returns the result
 * as the expected type. The assertions after each call read server.Last to confirm which form
 * fields and files the request posted. Small text files in the temp folder serve as upload
 * content, so the received bytes can be read back as text. The last test answers one request per
 * area with an error, then shuts the gate and checks that no refused call reaches the server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using GaldaLia.Classes.Funding;
using GaldaLia.Classes.Games;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Jobs;
using GaldaLia.Classes.Long;
using GaldaLia.Classes.Nearby;
using GaldaLia.Classes.Offers;
using GaldaLia.Classes.User;
using GaldaLia.Requests;
using Stubs;
using Xunit;
using static GaldaLia.InitializeWoWonder;

namespace GaldaLia.Tests
{
    public class FundingGamesJobsNearbyOffersTests
    {
        /// <summary>
        /// A body carrying only a success status; calls given it are checked for result type and
        /// posted fields, not for data.
        /// </summary>
        private const string Done = "{\"api_status\":200}";

        // Answers the endpoint's path with json, calls the request and checks that it went there and came back as (200, T).
        private static async Task<T> Ok<T>(ApiServer server, string endpoint, string json, Func<Task<(int, object)>> call)
        {
            server.Answer(Gate.PathOf(endpoint), json);
            var (code, result) = await call();
            // The parsed result is the failure message, so a non-200 code shows its body in the
            // test output. The path check then proves the request went to the endpoint that was
            // answered.
            Assert.True(200 == code, result?.ToString());
            Assert.Equal(Gate.PathOf(endpoint), server.Last.Path);
            // Assert.IsType both checks the exact runtime type and returns the value typed as T
            // for further checks.
            return Assert.IsType<T>(result);
        }

        private static string TempFile(string extension, string content)
        {
            // A random GUID name keeps tests that run at the same time from sharing one file.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
            File.WriteAllText(path, content);
            return path;
        }

        [Fact]
        public async Task Fundings_CreateEditDeleteAndList()
        {
            using var server = Gate.Open();
            var image = TempFile(".png", "poster bytes");

            await Ok<CreateFundingObject>(server, ApiEndpoints.CrowdfundingUrl, Done, () => RequestsAsync.Funding.CreateFundingAsync("Roof", "A new roof", "500", image));
            Assert.Equal(("create", "Roof", "500", Gate.ServerKey), (server.Last.Form["type"], server.Last.Form["title"], server.Last.Form["amount"], server.Last.Form["server_key"]));
            // The poster content is decoded as UTF-8 because TempFile wrote it with
            // File.WriteAllText.
            Assert.Equal(("poster", "image/png", "poster bytes"), (server.Last.Files[0].Field, server.Last.Files[0].ContentType, System.Text.Encoding.UTF8.GetString(server.Last.Files[0].Content)));

            await Ok<CreateFundingObject>(server, ApiEndpoints.CrowdfundingUrl, Done, () => RequestsAsync.Funding.EditFundingAsync("7", "Roof", "Tiles", "600"));
            Assert.Equal(("edit", "7", "600"), (server.Last.Form["type"], server.Last.Form["id"], server.Last.Form["amount"]));
            // EditFunding goes to FundingUrl and uses fund_type, fundraise_goal and access_token,
            // whereas the crowdfunding calls use type, amount and server_key.
            await Ok<MessageObject>(server, ApiEndpoints.FundingUrl, Done, () => RequestsAsync.Funding.EditFunding("Tiles", "600", "Roof", "1000"));
            Assert.Equal(("public", Gate.ServerKey, "1000"), (server.Last.Form["fund_type"], server.Last.Form["access_token"], server.Last.Form["fundraise_goal"]));

            await Ok<FundingObject>(server, ApiEndpoints.CrowdfundingUrl, Done, () => RequestsAsync.Funding.DeleteFundingAsync("7"));
            Assert.Equal(("delete", "7"), (server.Last.Form["type"], server.Last.Form["id"]));
            await Ok<MessageObject>(server, ApiEndpoints.FundingUrl, Done, () => RequestsAsync.Funding.DeleteFunding("7"));
            // The FundingUrl delete uses fund_type and fund_id, where the crowdfunding delete
            // above uses type and id for the same id 7.
            Assert.Equal(("delete", "7"), (server.Last.Form["fund_type"], server.Last.Form["fund_id"]));

            const string list = "{\"api_status\":200,\"data\":[{\"id\":\"7\",\"title\":\"Roof\"}]}";
            // The list reply holds one item, whose title Roof must come through as Data[0].Title.
            var all = await Ok<FetchFundingObject>(server, ApiEndpoints.CrowdfundingUrl, list, () => RequestsAsync.Funding.FetchFundingAsync("10", "0"));
            Assert.Equal("Roof", all.Data[0].Title);
            Assert.Equal(("10", Gate.ServerKey), (server.Last.Form["limit"], server.Last.Form["server_key"]));
            await Ok<FetchFundingObject>(server, ApiEndpoints.CrowdfundingUrl, list, () => RequestsAsync.Funding.FetchMyFundingAsync("3", "10", "0"));
            Assert.Equal(("my_crowdfunding", "3"), (server.Last.Form["type"], server.Last.Form["user_id"]));

            await Ok<FundingObject>(server, ApiEndpoints.CrowdfundingUrl, Done, () => RequestsAsync.Funding.GetFundingByIdAsync("7"));
            Assert.Equal(("get_specefic_crowdfunding", "7"), (server.Last.Form["type"], server.Last.Form["id"]));
            // Raised arrives as the JSON string "120" and must stay that string in Data.Raised.
            var one = await Ok<GetFundingByIdObject>(server, ApiEndpoints.WRequest, "{\"api_status\":200,\"data\":{\"id\":\"7\",\"raised\":\"120\"}}", () => RequestsAsync.Funding.FetchFundingByIDAsync("7"));
            Assert.Equal("120", one.Data.Raised);
            Assert.Equal(("7", Gate.ServerKey), (server.Last.Form["fund_id"], server.Last.Form["server_key"]));
        }

        [Fact]
        public async Task Donations_ListPayRequestAndMessage()
        {
            using var server = Gate.Open();
            // Each funding item nests a recent_donations array, which must parse into
            // RecentDonations.
            const string list = "{\"api_status\":200,\"data\":[{\"id\":\"7\",\"recent_donations\":[{\"amount\":\"5\"}]}]}";

            var donations = await Ok<FetchFundingObject>(server, ApiEndpoints.WRequest, list, () => RequestsAsync.Funding.FetchDonateFundingAsync("7", "5", "a@b.c"));
            Assert.Equal("5", donations.Data[0].RecentDonations[0].Amount);
            // The arguments map in order to post_id, notification_price and email, sent together
            // with the server key.
            Assert.Equal(("7", "5", "a@b.c", Gate.ServerKey), (server.Last.Form["post_id"], server.Last.Form["notification_price"], server.Last.Form["email"], server.Last.Form["server_key"]));

            await Ok<CreateFundingObject>(server, ApiEndpoints.CrowdfundingUrl, Done, () => RequestsAsync.Funding.FundingPayAsync("7", "5"));
            Assert.Equal(("pay_crowdfunding_amount", "7", "5"), (server.Last.Form["type"], server.Last.Form["id"], server.Last.Form["amount"]));

            // InsertFundsRequest posts fund_type request to FundingUrl and parses the list reply
            // into FetchFundingObject.
            await Ok<FetchFundingObject>(server, ApiEndpoints.FundingUrl, list, () => RequestsAsync.Funding.InsertFundsRequest("Rent", "Please"));
            Assert.Equal(("request", "Rent", "Please", Gate.ServerKey), (server.Last.Form["fund_type"], server.Last.Form["title"], server.Last.Form["message"], server.Last.Form["access_token"]));

            await Ok<MessageObject>(server, ApiEndpoints.WRequest, Done, () => RequestsAsync.Funding.SendFundingMessageAsync("7", "Thanks"));
            Assert.Equal(("7", "Thanks"), (server.Last.Form["fund_id"], server.Last.Form["text"]));
        }

        [Fact]
        public async Task Games_ListPopularMineCategorySearchInfoAndAdd()
        {
            using var server = Gate.Open();
            // Here api_status is the quoted string "200", yet Ok still expects code 200, so the
            // games calls must accept a quoted status.
            const string games = "{\"api_status\":\"200\",\"data\":[{\"id\":\"4\",\"game_name\":\"Chess\"}]}";

            await Ok<LongObject>(server, ApiEndpoints.WRequest, Done, () => RequestsAsync.Games.FetchGamesAsync("10", "0"));
            // The full list is told apart by fetch games and type all; the popular and my lists
            // below use the same WRequest endpoint and differ only in type.
            Assert.Equal(("games", "all", "10", Gate.ServerKey), (server.Last.Form["fetch"], server.Last.Form["type"], server.Last.Form["limit"], server.Last.Form["server_key"]));
            // The parsed game_name must come through as GameName on the first entry.
            Assert.Equal("Chess", (await Ok<FetchGamesObject>(server, ApiEndpoints.GamesUrl, games, () => RequestsAsync.Games.GetGameListAsync("10", "0"))).Data[0].GameName);
            Assert.Equal(("get_game_list", Gate.ServerKey), (server.Last.Form["type"], server.Last.Form["server_key"]));
            await Ok<FetchGamesObject>(server, ApiEndpoints.GamesUrl, games, () => RequestsAsync.Games.GetGameBatchListAsync("4", "10"));
            // GetGameBatchListAsync sends its first argument, 4, as last.
            Assert.Equal(("get_game_batch", "4"), (server.Last.Form["type"], server.Last.Form["last"]));
            await Ok<FetchGamesObject>(server, ApiEndpoints.BriteRio_Endpoints_List, games, () => RequestsAsync.Games.FetchTheGameAsync("chess", "en"));
            Assert.Equal((yw, "chess", "en", Gate.ServerKey), (server.Last.Form[xy], server.Last.Form[yx], server.Last.Form[xz], server.Last.Form[xx]));

            await Ok<LongObject>(server, ApiEndpoints.WRequest, Done, () => RequestsAsync.Games.FetchPopularGamesAsync("10", "0"));
            Assert.Equal("popular", server.Last.Form["type"]);
            await Ok<MyGamesObject>(server, ApiEndpoints.WRequest, Done, () => RequestsAsync.Games.FetchMyhGamesAsync("10", "0"));
            Assert.Equal("my", server.Last.Form["type"]);

            await Ok<FetchGamesObject>(server, ApiEndpoints.BriteRio_Endpoints_List, games, () => RequestsAsync.Games.GetGamesByCategoryAsync("puzzle", "2", "en"));
            Assert.Equal((Jb, "puzzle", "2"), (server.Last.Form[xy], server.Last.Form[JJ], server.Last.Form[JE]));
            await Ok<MessageObject>(server, ApiEndpoints.GamesUrl, Done, () => RequestsAsync.Games.SearchGamesAsync("chess", "10", "0"));
            // Search posts the term as game with type spot_a_game, and game info posts its
            // argument as fetch_bot.
            Assert.Equal(("spot_a_game", "chess"), (server.Last.Form["type"], server.Last.Form["game"]));
            await Ok<MessageObject>(server, ApiEndpoints.GamesUrl, Done, () => RequestsAsync.Games.FetchGamesInfoAsync("bot"));
            Assert.Equal(("fetch_game_info", "bot"), (server.Last.Form["type"], server.Last.Form["fetch_bot"]));
            await Ok<MessageObject>(server, ApiEndpoints.WRequest, Done, () => RequestsAsync.Games.AddToMyGamesAsync("4"));
            Assert.Equal(("add_my", "4"), (server.Last.Form["type"], server.Last.Form["game_id"]));
        }

        [Fact]
        public async Task JobPosts_CreateEditSearchAndListAPagesJobs()
        {
            using var server = Gate.Open();
            var photo = TempFile(".jpg", "photo bytes");
            // One field set serves every create call, so each assertion can look for job_title
            // Cook or page_id 9 in whichever request went out.
            var fields = new Dictionary<string, string> { { "job_title", "Cook" }, { "page_id", "9" } };

            await Ok<CreateJobObject>(server, ApiEndpoints.ApiPageSend, Done, () => RequestsAsync.Jobs.CreateJobAsync(fields, photo));
            Assert.Equal(("Cook", "file", "photo bytes"), (server.Last.Form["job_title"], server.Last.Files[0].Field, System.Text.Encoding.UTF8.GetString(server.Last.Files[0].Content)));
            // With a null photo, the create still posts the fields but attaches no file.
            await Ok<CreateJobObject>(server, ApiEndpoints.ApiPageSend, Done, () => RequestsAsync.Jobs.CreateJobAsync(fields, null));
            Assert.Equal(("9", 0), (server.Last.Form["page_id"], server.Last.Files.Count));
            await Ok<CreateJobObject>(server, ApiEndpoints.RequestJobs, Done, () => RequestsAsync.Jobs.CreateJobAddPhoto(photo, fields));
            // CreateJobAddPhoto takes the photo first and the fields second. It posts type_two
            // add_photo_job with the key as access_token, and the .jpg file goes out as
            // image/jpeg.
            Assert.Equal(("add_photo_job", Gate.ServerKey, "Cook", "image/jpeg"), (server.Last.Form["type_two"], server.Last.Form["access_token"], server.Last.Form["job_title"], server.Last.Files[0].ContentType));
            await Ok<MessageJobObject>(server, ApiEndpoints.RequestJobs, Done, () => RequestsAsync.Jobs.CreateJobCpu(fields));
            // CreateJobCpu posts the same fields without a photo, marked by type_two create_job.
            Assert.Equal(("create_job", "Cook"), (server.Last.Form["type_two"], server.Last.Form["job_title"]));

            await Ok<MessageJobObject>(server, ApiEndpoints.JobsUrl, Done, () => RequestsAsync.Jobs.EditJob("5", "Chef", "Oslo", "10", "20", "month", "full_time", "2", "Main St"));
            // EditJob sends its ninth argument, Main St, as address, and its third, Oslo, as
            // location.
            Assert.Equal(("5", "Chef", "Oslo", "Main St", Gate.ServerKey), (server.Last.Form["job_id"], server.Last.Form["job_title"], server.Last.Form["location"], server.Last.Form["address"], server.Last.Form["server_key"]));
            await Ok<CreateJobObject>(server, ApiEndpoints.ApiPageSend, Done, () => RequestsAsync.Jobs.EditJobAsync("5", "Chef", "Cooks", "Oslo", "10", "20", "month", "full_time", "2"));
            // Arguments map by position: the fifth, 10, becomes min, and the eighth, full_time,
            // becomes type_p.
            Assert.Equal(("edit_job_post", "5", "10", "full_time", Gate.ServerKey), (server.Last.Form["type"], server.Last.Form["id"], server.Last.Form["min"], server.Last.Form["type_p"], server.Last.Form["app_platform"]));

            await Ok<GetJobObject>(server, ApiEndpoints.ApiPageSend, Done, () => RequestsAsync.Jobs.SearchJobAsync("cook", "2", "full_time", "", "10", "0"));
            Assert.Equal(("search_jobs", "cook", "2", "full_time"), (server.Last.Form["type"], server.Last.Form["keyword"], server.Last.Form["category"], server.Last.Form["job_type"]));
            // With the fourth argument empty, the request must leave out the length field
            // entirely, and type must travel only in the form, never in the query string.
            Assert.False(server.Last.Form.ContainsKey("length"));
            Assert.False(server.Last.Query.ContainsKey("type"));

            await Ok<GetJobObject>(server, ApiEndpoints.ApiPageSend, Done, () => RequestsAsync.Jobs.JobByPageAsync("9", "10", "0"));
            Assert.Equal(("get_page_jobs", "9"), (server.Last.Form["type"], server.Last.Form["page_id"]));
            // GetJobByPageAsync reaches Api_V2_Url with type get_job_pages, while JobByPageAsync
            // reaches ApiPageSend with get_page_jobs; both send the page id 9.
            await Ok<JobByPageObject>(server, ApiEndpoints.Api_V2_Url, Done, () => RequestsAsync.Jobs.GetJobByPageAsync("9", "10", "0"));
            Assert.Equal(("get_job_pages", "9", Gate.ServerKey), (server.Last.Form["type"], server.Last.Form["page_id"], server.Last.Form["server_key"]));
        }

        [Fact]
        public async Task JobApplications_ApplyAndList()
        {
            using var server = Gate.Open();

            // ApplyJobAsync posts the caller's dictionary, including its own type entry, and the
            // check reads both fields back unchanged.
            await Ok<ApplyJobObject>(server, ApiEndpoints.ApiPageSend, Done, () => RequestsAsync.Jobs.ApplyJobAsync(new Dictionary<string, string> { { "type", "apply_job" }, { "job_id", "5" } }));
            Assert.Equal(("apply_job", "5"), (server.Last.Form["type"], server.Last.Form["job_id"]));

            await Ok<ApplyListObject>(server, ApiEndpoints.ApiPageSend, Done, () => RequestsAsync.Jobs.FetchJobApplyAsync("5", "10", "0"));
            Assert.Equal(("job_applications", "5", "10"), (server.Last.Form["type"], server.Last.Form["job_id"], server.Last.Form["limit"]));
            await Ok<FetchJobApplyObject>(server, ApiEndpoints.JobsUrl, Done, () => RequestsAsync.Jobs.FetchApplyingJob("0", "10", "5"));
            // FetchApplyingJob sends its third argument, 5, as id, sets fetch to get_jobs and
            // sends the key as server_key.
            Assert.Equal(("get_jobs", "5", Gate.ServerKey), (server.Last.Form["fetch"], server.Last.Form["id"], server.Last.Form["server_key"]));
        }

        [Fact]
        public async Task Nearby_UsersShopsAndBusinesses()
        {
            using var server = Gate.Open();

            await Ok<JsonObject>(server, ApiEndpoints.BaseUrl, Done, () => RequestsAsync.Nearby.GetNearbyUsersAsync(new Dictionary<string, string> { { "lat", "59.9" }, { "lng", "10.7" } }));
            // The lat and lng entries of the dictionary are forwarded, with type get_nearby_users
            // and the key as access_token added.
            Assert.Equal(("get_nearby_users", "59.9", Gate.ServerKey), (server.Last.Form["type"], server.Last.Form["lat"], server.Last.Form["access_token"]));
            // Only distance is named, so the other parameters keep their defaults; the test
            // expects a limit of 25 from them.
            await Ok<TypeCodeObject>(server, ApiEndpoints.BaseUrl, Done, () => RequestsAsync.Nearby.GetNearbyShopsAsync(distance: "5"));
            Assert.Equal(("get_nearby_shops", "25", "5"), (server.Last.Form["type"], server.Last.Form["limit"], server.Last.Form["distance"]));
            await Ok<TypeCodeObject>(server, ApiEndpoints.BaseUrl, Done, () => RequestsAsync.Nearby.GetNearbyBusinessesAsync("10", "0", "Cafe", "3"));
            Assert.Equal(("get_nearby_businesses", "Cafe", "3"), (server.Last.Form["type"], server.Last.Form["name"], server.Last.Form["distance"]));

            // The reply's data array holds one empty object, and Assert.Single checks that it
            // parses into exactly one business.
            var businesses = await Ok<NearbyBusinessesObject>(server, ApiEndpoints.BusinessMapAsync, "{\"api_status\":200,\"data\":[{}]}", () => RequestsAsync.Nearby.GetNearbyBusinessAsync("1,2", "100", "10", "0"));
            Assert.Single(businesses.Data);
            // user_ids is sent as the comma-joined string it was given, and the second argument,
            // 100, becomes last_update.
            Assert.Equal(("get_near_by_businesss", "1,2", "100", Gate.ServerKey), (server.Last.Form["type"], server.Last.Form["user_ids"], server.Last.Form["last_update"], server.Last.Form["server_key"]));
        }

        [Fact]
        public async Task Offers_CreateEditDeleteAndList()
        {
            using var server = Gate.Open();
            var image = TempFile(".png", "offer bytes");

            await Ok<CreateOfferObject>(server, ApiEndpoints.BaseUrl2, Done, () => RequestsAsync.Offers.CreateOfferAsync(new Dictionary<string, string> { { "discount_type", "percent" } }, image));
            // Type create_offer is added to the caller's discount_type, and the image goes under
            // the field avatar.
            Assert.Equal(("create_offer", "percent", Gate.ServerKey, "avatar"), (server.Last.Form["type"], server.Last.Form["discount_type"], server.Last.Form["access_token"], server.Last.Files[0].Field));

            await Ok<MessageOfferObject>(server, ApiEndpoints.BaseUrl2, Done, () => RequestsAsync.Offers.EditOffer(new Dictionary<string, string> { { "offer_id", "3" } }));
            // EditOffer's field names and type value come from shared constants, so the check
            // reads them back through the same constants instead of literals.
            Assert.Equal((Offer.SendMessageOffer, "3", Gate.ServerKey), (server.Last.Form[ApiGetSet.GetKey], server.Last.Form["offer_id"], server.Last.Form[Constant.AccessToken]));
            // EditOfferAsync goes to FunctionUpdateGalleryPost and parses into GalleryPostObject,
            // still carrying the caller's offer_id.
            await Ok<GalleryPostObject>(server, ApiEndpoints.FunctionUpdateGalleryPost, Done, () => RequestsAsync.Offers.EditOfferAsync(new Dictionary<string, string> { { "offer_id", "3" } }));
            Assert.Equal("3", server.Last.Form["offer_id"]);

            await Ok<MessageOfferObject>(server, ApiEndpoints.BaseUrl2, Done, () => RequestsAsync.Offers.DeleteOfferAsync("3"));
            Assert.Equal(("delete_offer", "3"), (server.Last.Form["type"], server.Last.Form["id"]));

            await Ok<FetchOffersObject>(server, ApiEndpoints.BaseUrl2, Done, () => RequestsAsync.Offers.FetchOffers("0", "10"));
            // FetchOffers sends its first argument, 0, as the offset and its second, 10, as where.
            Assert.Equal((ApiGetSet.GetMyOffers, "0", "10"), (server.Last.Form[ApiGetSet.GetKey], server.Last.Form[Constant.OffSet], server.Last.Form["where"]));
            var offers = await Ok<OffersObject>(server, ApiEndpoints.WRequest, "{\"api_status\":200,\"data\":[{},{}]}", () => RequestsAsync.Offers.FetchOffersPostAsync("10", "0"));
            // The two empty objects in data must become two entries in Offers.
            Assert.Equal(2, offers.Offers.Count);
            // FetchOffersPostAsync also stores the parsed list in ListUtils.OffersList, and
            // Assert.Same requires the very same list object.
            Assert.Same(offers.Offers, ListUtils.OffersList);
            Assert.Equal(("fetch_offers_post", "10", Gate.ServerKey), (server.Last.Form["type"], server.Last.Form["limit"], server.Last.Form["server_key"]));
        }

        [Fact]
        public async Task Requests_AnswerAnErrorWith400AndRefuseBehindAShutGate()
        {
            using var server = Gate.Open();
            const string error = "{\"api_status\":\"400\",\"errors\":{\"error_id\":\"3\",\"error_text\":\"Not found\"}}";
            // One request per area, each paired with its endpoint, so the loop can answer that
            // path with the error.
            var calls = new (string Endpoint, Func<Task<(int, object)>> Call)[]
            {
                (ApiEndpoints.CrowdfundingUrl, () => RequestsAsync.Funding.FetchFundingAsync("10", "0")),
                (ApiEndpoints.GamesUrl, () => RequestsAsync.Games.SearchGamesAsync("chess", "10", "0")),
                (ApiEndpoints.ApiPageSend, () => RequestsAsync.Jobs.JobByPageAsync("9", "10", "0")),
                (ApiEndpoints.WRequest, () => RequestsAsync.Offers.FetchOffersPostAsync()),
            };
            foreach (var (endpoint, call) in calls)
            {
                server.Answer(Gate.PathOf(endpoint), error, 400);
                var (code, result) = await call();
                Assert.Equal(400, code);
                // A 400 status with an errors body must give code 400 and an ErrorObject whose
                // ErrorText is Not found.
                Assert.Equal("Not found", Assert.IsType<ErrorObject>(result).Errors.ErrorText);
            }

            // After Shut, the three calls refuse in different ways: one returns 404 in respond,
            // one returns 404 in apiStatus, and one throws Exception.
            Gate.Shut();
            var sent = server.Requests.Count;
            Assert.Equal(404, (await RequestsAsync.Funding.FetchFundingAsync("10", "0")).respond);
            Assert.Equal(404, (await RequestsAsync.Offers.FetchOffersPostAsync()).apiStatus);
            await Assert.ThrowsAsync<Exception>(() => RequestsAsync.Jobs.JobByPageAsync("9", "10", "0"));
            // The request count taken before the refused calls must not change, which shows that
            // none of them reached the server.
            Assert.Equal(sent, server.Requests.Count);
        }
    }
}
