/*
 * Runs one shared list of Payments, Posts and Story requests against two situations: an error body
 * sent with HTTP 400, and a shut gate. Both tests loop over the same array, so a request added to
 * it is checked both ways. Each entry awaits its request inside a lambda, so the list can hold
 * them all as one delegate type returning a (code, object) tuple.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GaldaLia.Classes.Global;
using GaldaLia.Requests;
using Xunit;
using static GaldaLia.InitializeWoWonder;
using static GaldaLia.Tests.PaymentsPostsStoryChecks;

namespace GaldaLia.Tests
{
    public class PaymentsPostsStoryErrorTests
    {
        // One request of each file of Payments, Posts and Story that checks the licence gate.
        private static readonly Func<Task<(int, object)>>[] Requests =
        {
            async () => await RequestsAsync.Payments.UpgradeAsync("2"),
            async () => await RequestsAsync.Payments.StripeAddCard("tok"),
            async () => await RequestsAsync.Payments.PaymentWithWalletAsync("7", "5"),
            async () => await RequestsAsync.Payments.SendStripe("stripe", new Dictionary<string, string>()),
            async () => await RequestsAsync.Payments.AuthorCreateOrder("request"),
            async () => await RequestsAsync.Payments.Go_Pro("pro", "5"),
            async () => await RequestsAsync.Payments.PurchasedAsync("product", "txt"),
            async () => await RequestsAsync.Payments.DepositPayPal("paypal", new Dictionary<string, string>()),
            async () => await RequestsAsync.Payments.Insert_Stripe_PaymentAsync("tok", "5", "pay", "usd", "card"),
            async () => await RequestsAsync.Payments.CashFreeGetStatusAsyncV2("app", "secret", "o-1", "TEST"),
            async () => await RequestsAsync.Payments.SetPayInvoiceAsync("9"),
            async () => await RequestsAsync.Posts.AddPost("Hi"),
            async () => await RequestsAsync.Posts.CheckCommentsLive22("Nice"),
            async () => await RequestsAsync.Posts.DeletePost(),
            async () => await RequestsAsync.Posts.Get_Post_Data("5"),
            async () => await RequestsAsync.Posts.PostActions("5", "react", "2", ""),
            async () => await RequestsAsync.Posts.AddPinPost("5"),
            async () => await RequestsAsync.Posts.HidePostAsync("5"),
            async () => await RequestsAsync.Story.ReactStoryAsync("3", "2"),
            async () => await RequestsAsync.Story.DeleteStory("3"),
            async () => await RequestsAsync.Story.GetUserStories("3", "1"),
        };

        [Fact]
        public async Task AnErrorAnswer_GivesTheErrorObject()
        {
            // Open from PaymentsPostsStoryChecks sets the token and the success answer; the next
            // line registers ErrorJson with status 400 for that same PaymentUrl path.
            using var server = Open();
            server.Answer(Gate.PathOf(ApiEndpoints.PaymentUrl), ErrorJson, 400);

            foreach (var request in Requests)
            {
                var (code, result) = await request();
                Assert.Equal(400, code);
                // ErrorJson sends api_status as a string, yet the code must come back as the
                // number 400.
                Assert.Equal("Refused", Assert.IsType<ErrorObject>(result).Errors.ErrorText);
            }
            // GetGlobalPost is checked on its own, outside the shared list, so it is not part of
            // the shut-gate test below.
            var (postsCode, posts) = await RequestsAsync.Posts.GetGlobalPost();
            Assert.Equal((400, "Refused"), (postsCode, Assert.IsType<ErrorObject>(posts).Errors.ErrorText));
        }

        [Fact]
        public async Task WithTheGateShut_RequestsSendNothingAndGiveTheRefusal()
        {
            using var server = Open();
            Gate.Shut();

            foreach (var request in Requests)
            {
                var (code, result) = await request();
                Assert.Equal(404, code);
                // With the gate shut, each result must be a plain string rather than a parsed
                // object.
                Assert.IsType<string>(result);
            }
            // The empty log shows that every refusal happened before any request was sent.
            Assert.Empty(server.Requests);
        }
    }
}
