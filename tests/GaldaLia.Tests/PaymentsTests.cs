/*
 * Checks the payment request helpers against the stub server, one gateway step at a time.
 * PaymentsPostsStoryChecks holds the shared pieces. Open sets the token and a success answer, Ok
 * asserts status 200 and the result type, Sent compares the last recorded request with an endpoint
 * and chosen form fields, and TempFile with Uploaded cover file uploads. Some endpoints are
 * pointed at the stub by assigning ApiEndpoints fields, and extra answers are registered per path.
 * Every call must be followed by its own Sent check before the next call replaces Last.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Web;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Payments;
using GaldaLia.Requests;
using Stubs;
using Xunit;
using static GaldaLia.InitializeWoWonder;
using static GaldaLia.Tests.PaymentsPostsStoryChecks;

namespace GaldaLia.Tests
{
    /// <summary>
    /// What the Payments, Posts and Story tests share: the gate opened with an access token, the answers and the checks of what was sent.
    /// </summary>
    internal static class PaymentsPostsStoryChecks
    {
        /// <summary>
        /// Every request that appends the user's token must carry this value, as Sent checks.
        /// </summary>
        internal const string Token = "token-of-the-user";
        internal const string OkJson = "{\"api_status\":200,\"message\":\"Successfully\"}";
        /// <summary>
        /// Same shape as the Movies error answer: api_status is a string, and the text to compare
        /// is "Refused".
        /// </summary>
        internal const string ErrorJson = "{\"api_status\":\"400\",\"errors\":{\"error_id\":\"3\",\"error_text\":\"Refused\"}}";

        internal static ApiServer Open()
        {
            var server = Gate.Open();
            Current.AccessToken = Token;
            // The success answer is tied to PaymentUrl's path; tests that need other bodies
            // register them on their own paths.
            server.Answer(Gate.PathOf(ApiEndpoints.PaymentUrl), OkJson);
            return server;
        }

        /// <summary>
        /// Returns the decoder's string for id; tests use it for field names and values they do not
        /// spell out.
        /// </summary>
        internal static string D(int id) => ResourceStringDecoder.DecodeString("", id);

        /// <summary>
        /// Takes the (code, result) tuple straight from an awaited request and returns the result
        /// as T for further checks.
        /// </summary>
        internal static T Ok<T>((int, object) answer)
        {
            Assert.Equal(200, answer.Item1);
            return Assert.IsType<T>(answer.Item2);
        }

        internal static RecordedRequest Sent(ApiServer server, string endpoint, params (string Field, string Value)[] form)
        {
            var last = server.Last;
            // Only the endpoint's path is compared here; its query is checked next through the
            // type parameter.
            Assert.Equal(Gate.PathOf(endpoint), last.Path);
            // The expected type is parsed from the endpoint's own query string. When neither side
            // has one, both are null and the check still passes. For an endpoint ending in
            // ?type=stripe&access_token= the recorded query must have type stripe.
            Assert.Equal(HttpUtility.ParseQueryString(new Uri(endpoint).Query)["type"], last.Query.GetValueOrDefault("type"));
            // An endpoint whose URL ends with an empty access_token parameter is expected to get
            // the user's token filled in, so the recorded query must hold Token.
            if (endpoint.EndsWith("access_token="))
                Assert.Equal(Token, last.Query["access_token"]);
            // Fields that are not listed are not checked.
            foreach (var (field, value) in form)
                Assert.Equal(value, last.Form[field]);
            return last;
        }

        internal static string TempFile(string extension, byte[] content)
        {
            // A fresh Guid in N format gives a unique name in the system temp folder, so tests do
            // not collide.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
            File.WriteAllBytes(path, content);
            return path;
        }

        internal static void Uploaded(RecordedRequest request, string field, string path)
        {
            // Assert.Single requires exactly one uploaded file and returns it.
            var file = Assert.Single(request.Files);
            Assert.Equal(field, file.Field);
            // The uploaded name must be the bare file name, not the full temp path, and the bytes
            // must match the file on disk.
            Assert.Equal(Path.GetFileName(path), file.FileName);
            Assert.Equal(File.ReadAllBytes(path), file.Content);
        }
    }

    public class PaymentsTests
    {
        [Fact]
        public async Task CardAndWalletPayments_PostTheirFormsAndReadTheAnswers()
        {
            using var server = Open();
            // Pointing the Stripe endpoint at the stub makes CreatePaymentIntentAsync post there,
            // and the stub answers that path with a client secret.
            ApiEndpoints.API_Stripe_Secret_Key = server.Address + "v1/payment_intents";
            server.Answer("/v1/payment_intents", "{\"client_secret\":\"pi_secret\"}");

            // The answer's client_secret is read into ClientSecret. The form is expected to carry
            // amount 500, the method type, and currency USD in capitals.
            Assert.Equal("pi_secret", Ok<StripeCreatePaymentObject>(await RequestsAsync.Payments.CreatePaymentIntentAsync("sk", "500", "card")).ClientSecret);
            Sent(server, ApiEndpoints.API_Stripe_Secret_Key, ("amount", "500"), ("payment_method_type", "card"), ("currency", "USD"));
            // Status is expected to be 200, which OkJson supplies as api_status.
            Assert.Equal(200, Ok<MessageObject>(await RequestsAsync.Payments.StripeCreatePaymentIntentsAsync("pk", "500", "usd")).Status);
            Sent(server, ApiEndpoints.PaymentUrl, ("access_token", Gate.ServerKey), ("type", "stripe_create_payment_intents"), ("amount", "500"), ("currency", "usd"));
            Ok<MessageObject>(await RequestsAsync.Payments.StripeAddCard("tok_card"));
            Sent(server, ApiEndpoints.PaymentRequestUrl, ("user_id", Gate.ServerKey), ("token", "tok_card"));
            Ok<MessageObject>(await RequestsAsync.Payments.StripeAsync("tok_pay", "5"));
            Sent(server, ApiEndpoints.PaymentUrl, ("type", "stripe"), ("token", "tok_pay"), ("amount", "5"));
            Ok<MessageObject>(await RequestsAsync.Payments.Insert_Stripe_PaymentAsync("tok_pay", "5", "pay", "usd", "card"));
            // The field names come from D, and s_hash is expected to carry the server key.
            Sent(server, ApiEndpoints.API_Set_Stripe_Payment, ("s_hash", Gate.ServerKey), (D(63179), "tok_pay"), (D(63258), "5"), (D(58328), "usd"));
            // The dictionary's entries join the form beside access_token and request_type.
            Ok<MessageObject>(await RequestsAsync.Payments.SendStripe("stripe", new Dictionary<string, string> { ["amount"] = "5" }));
            Sent(server, ApiEndpoints.OrderUrl, ("access_token", Gate.ServerKey), ("request_type", "stripe"), ("amount", "5"));
            // Of the five arguments, only the first, as card_number, and the fourth, as card_cvc,
            // are checked, along with the fixed type authorize.
            Ok<MessageObject>(await RequestsAsync.Payments.TopWalletAuthorizeNetAsync("4111", "12", "30", "123", "5"));
            Sent(server, ApiEndpoints.PaymentUrl, ("type", "authorize"), ("card_number", "4111"), ("card_cvc", "123"));
            Ok<MessageObject>(await RequestsAsync.Payments.PaymentWithAuthorizeNetAsync("5", "pay-1"));
            Sent(server, ApiEndpoints.PaymentAuthorizeApi, ("server_key", Gate.ServerKey), ("type", "authorize"), ("payid", "pay-1"));
            Ok<MessageObject>(await RequestsAsync.Payments.PaymentWithCoinbaseAsync("5"));
            Sent(server, ApiEndpoints.PaymentCoinbaseApi, ("server_key", Gate.ServerKey), ("type", "coinpayments"), ("amount", "5"));
            Ok<MessageObject>(await RequestsAsync.Payments.PaymentWithWalletAsync("7", "5"));
            Sent(server, ApiEndpoints.PaymentWalletApi, ("server_key", Gate.ServerKey), ("id", "7"), ("type", "wallet"));
        }

        [Fact]
        public async Task OtherGateways_PostTheirFormsAndReadTheAnswers()
        {
            using var server = Open();

            // DepositPayPal puts the server key in the id field and spreads the dictionary into
            // the form.
            Ok<MessageObject>(await RequestsAsync.Payments.DepositPayPal("paypal", new Dictionary<string, string> { ["amount"] = "5" }));
            Sent(server, ApiEndpoints.PaymentTwoUrl, ("id", Gate.ServerKey), ("type", "paypal"), ("amount", "5"));
            Ok<MessageObject>(await RequestsAsync.Payments.DepositSkrill("skrill", new Dictionary<string, string> { ["email"] = "a@b.c" }));
            Sent(server, ApiEndpoints.PaymentOneUrl, ("type", "skrill"), ("email", "a@b.c"));
            // The amount is not checked; the second argument becomes the form type, and s is
            // expected to be callback.
            Ok<MessageObject>(await RequestsAsync.Payments.FetchPayPalLink("5", "go_pro"));
            Sent(server, ApiEndpoints.PaymentRequestUrl, ("s", "callback"), ("type", "go_pro"));
            // The transaction id and status go out as aamarpay_id and aamarpay_status; the other
            // two arguments are not checked.
            Ok<MessageObject>(await RequestsAsync.Payments.AamarPaySuccessAsync("5", "txn-1", "7", "Successful"));
            Sent(server, ApiEndpoints.PaymentUrl, ("type", "aamarpay"), ("aamarpay_id", "txn-1"), ("aamarpay_status", "Successful"));
            // This call names the gateway in a payment field rather than in type.
            Ok<MessageObject>(await RequestsAsync.Payments.InitializeFlutteWaveAsync("a@b.c", "5"));
            Sent(server, ApiEndpoints.PaymentUrl, ("payment", "flutterwave"), ("email", "a@b.c"));
            Ok<MessageObject>(await RequestsAsync.Payments.FlutteWaveSuccessAsync("tx-2"));
            Sent(server, ApiEndpoints.PaymentUrl, ("type", "flutter"), ("transaction_id", "tx-2"));
            Ok<MessageObject>(await RequestsAsync.Payments.AuthorCreateOrder("request-3"));
            Sent(server, ApiEndpoints.PaymentApiUrl, ("payment_type", "flutterwave"), ("request_token", "request-3"));
            Ok<MessageObject>(await RequestsAsync.Payments.IyziPayAsync("5"));
            Sent(server, ApiEndpoints.PaymentUrl, ("type", "iyzipay"), ("amount", "5"));
            Ok<MessageObject>(await RequestsAsync.Payments.IyziPaySuccessAsync("conversation-4", "tok"));
            Sent(server, ApiEndpoints.PaymentUrl, ("payment_type", "iyzipay"), ("conversation_id", "conversation-4"));
            Ok<MessageObject>(await RequestsAsync.Payments.InitializePaySeraAsync("paysera", "5"));
            Sent(server, ApiEndpoints.PaymentUrl, ("amount", "5"));
            // From the link ending in callback/data-5, the form is expected to get data "data-5",
            // plus the dictionary's status and orderid.
            Ok<MessageObject>(await RequestsAsync.Payments.PaySeraAsync("https://pay.example/callback/data-5", new Dictionary<string, string> { ["status"] = "1", ["orderid"] = "6" }));
            Sent(server, ApiEndpoints.PaymentUrl, ("type", "paysera"), ("data", "data-5"), ("status", "1"), ("orderid", "6"));
            // For a link without that callback part, the test expects code 200 and, instead of a
            // MessageObject, the link itself URL-decoded, with a%20b becoming "a b".
            Assert.Equal("a b", Ok<string>(await RequestsAsync.Payments.PaySeraAsync("a%20b", new Dictionary<string, string>())));
            Ok<MessageObject>(await RequestsAsync.Payments.InitializeSecurionPayAsync("5"));
            Sent(server, ApiEndpoints.PaymentUrl, ("type", "securionpay"), ("amount", "5"));
            Ok<MessageObject>(await RequestsAsync.Payments.SecurionPayAsync("charge-7"));
            Sent(server, ApiEndpoints.PaymentUrl, ("payment_type", "securionpay"), ("charge_id", "charge-7"));
            // ApiStatus is a string here, so it is compared with "200" and not with the number.
            Assert.Equal("200", Ok<InitializeSecurionPayObject>(await RequestsAsync.Payments.FetchSecurionPayResultObject("tok")).ApiStatus);
            Sent(server, ApiEndpoints.SecurionOrderUrl, ("user_id", Gate.ServerKey), ("token", "tok"));
            // The two InitializePaymentAsync overloads post to different endpoints. With one
            // argument the call goes to PaymentOneUrl with payments "get" and the method name.
            // With a dictionary it goes to PaymentTwoUrl with the first argument as subscribe.
            Ok<InitializePaymentObject>(await RequestsAsync.Payments.InitializePaymentAsync("paypal"));
            Sent(server, ApiEndpoints.PaymentOneUrl, ("type", "payments"), ("payments", "get"), ("payment_method", "paypal"));
            Ok<InitializePaymentObject>(await RequestsAsync.Payments.InitializePaymentAsync("pro", new Dictionary<string, string> { ["amount"] = "5" }));
            Sent(server, ApiEndpoints.PaymentTwoUrl, ("subscribe", "pro"), ("amount", "5"));
        }

        [Fact]
        public async Task CashFree_AsksItsServiceAndTheApiForOrdersAndTheirStatus()
        {
            using var server = Open();
            // Both CashFree base URLs are moved onto the stub, under pg/ and sandbox/, so live and
            // test modes can be told apart by path.
            ApiEndpoints.ProductionUrl = server.Address + "pg/";
            ApiEndpoints.SandboxUrl = server.Address + "sandbox/";
            // CashFree_Section first asks /app_api.php for the order, then posts to /pg/orders.
            // The part of returnUrl after ? is expected back as Hash, here hash-8.
            server.Answer("/app_api.php", "{\"api_status\":200,\"orderId\":\"o-1\",\"orderAmount\":\"5\",\"returnUrl\":\"https://site.example/cashfree?hash-8\"}");
            server.Answer("/pg/orders", "{\"order_status\":\"ACTIVE\"}");

            var order = Ok<CashFreeObject>(await RequestsAsync.Payments.CashFree_Section("o-1", "hash", new Dictionary<string, string> { ["amount"] = "5" }, "INR", "9", "Live"));
            Assert.Equal(("hash-8", "ACTIVE"), (order.Hash, order.OrderLinkObject.OrderStatus));
            // Live mode must have used the production base, and the order post must be the last
            // request.
            Assert.Equal(("POST", "/pg/orders"), (server.Last.Method, server.Last.Path));
            // Requests[^2] is the request before last, the call to /app_api.php, which must carry
            // the dictionary's amount.
            Assert.Equal("5", server.Requests[^2].Form["amount"]);

            // With status LIVE the lookup reads /pg/o-1/orders. The answer is an array, and the
            // first element's order_status must come back as a string.
            server.Answer("/pg/o-1/orders", "[{\"order_status\":\"PAID\"}]");
            Assert.Equal("PAID", Ok<string>(await RequestsAsync.Payments.CashFreeGetStatusAsync("app", "secret", "o-1", "LIVE")));
            // V2 goes through PaymentUrl with type cashfree_status and must read the same array
            // shape.
            server.Answer("/app_api.php", "[{\"order_status\":\"PAID\"}]");
            Assert.Equal("PAID", Ok<string>(await RequestsAsync.Payments.CashFreeGetStatusAsyncV2("app", "secret", "o-1", "TEST")));
            Sent(server, ApiEndpoints.PaymentUrl, ("type", "cashfree_status"), ("cf_order_id", "o-1"));

            // Test mode with the bank_transfer method sends the status call to the sandbox base
            // plus GetAPI_BankTransfer_CashFree.
            server.Answer(Gate.PathOf(ApiEndpoints.SandboxUrl + GetAPI_BankTransfer_CashFree), "{\"status\":\"success\"}");
            Assert.Equal("success", Ok<CashFreeGetStatusObject>(await RequestsAsync.Payments.CashFreeGetStatus("app", "o-1", "bank", "bank_transfer")).Status);
            Sent(server, ApiEndpoints.SandboxUrl + GetAPI_BankTransfer_CashFree, ("app_id", "app"), ("order_id", "o-1"));
            // In TEST mode the order info is read from the sandbox base followed by /o-1.
            server.Answer(Gate.PathOf(ApiEndpoints.SandboxUrl + "/o-1"), "{\"order_status\":\"PAID\"}");
            Assert.Equal("PAID", Ok<CashFreeGetInfoOrderObject>(await RequestsAsync.Payments.CashFreeGetOrderInfo("TEST", "o-1", "app", "secret")).OrderStatus);
        }

        [Fact]
        public async Task UpgradesAndInvoices_PostTheirFormsAndTheReceipt()
        {
            using var server = Open();
            // Three known bytes in a .jpg file let the upload be compared byte for byte and its
            // content type checked.
            var receipt = TempFile(".jpg", new byte[] { 1, 2, 3 });

            Ok<MessageObject>(await RequestsAsync.Payments.UpgradeAsync("2"));
            Sent(server, ApiEndpoints.PaymentUrl, ("type", "upgrade"), ("pro_type", "2"));
            Ok<MessageObject>(await RequestsAsync.Payments.Go_Pro("pro", "5"));
            // Go_Pro sends the server key as access_token and the user's token as s, with
            // payment_type go_pro and the first argument as type.
            Sent(server, ApiEndpoints.ApiBaseUrl, ("access_token", Gate.ServerKey), ("s", Token), ("payment_type", "go_pro"), ("type", "pro"));
            Ok<MessageObject>(await RequestsAsync.Payments.SetPayInvoiceAsync("9"));
            Sent(server, ApiEndpoints.ApiBaseUrl, ("s", Gate.ServerKey), ("type", "approve"), ("id", "9"));
            Ok<MessageObject>(await RequestsAsync.Payments.PurchasedAsync("product-1", "txt-2"));
            Sent(server, ApiEndpoints.FollowG, ("type", "purchased"), ("product_id", "product-1"), ("txt_id", "txt-2"));
            Ok<MessageObject>(await RequestsAsync.Payments.FundingPayAsync("4", "10"));
            // The endpoint is built from PostUrl and GetFundingsApi, both brought in with using
            // static.
            Sent(server, PostUrl + GetFundingsApi, ("fund_id", "4"), ("price", "10"));

            // The key and value of this answer come from D, so the body matches the decoder's
            // strings without spelling them out.
            server.Answer("/app_api.php", "{\"" + D(60719) + "\":\"" + D(58703) + "\"}");
            // The fourth argument is empty and left unchecked; the last argument is the path of
            // the file to upload.
            Ok<MessageObject>(await RequestsAsync.Payments.SetRequestBankReceiptAsync("3", "receipt", D(58782), "", receipt));
            // Uploaded requires a single file under the field name D(57950) whose name and bytes
            // match the temp receipt.
            Uploaded(Sent(server, ApiEndpoints.PostActionsUrl, ("s", Gate.ServerKey), ("page_id", "3"), ("file_name", "receipt"), (D(61222), D(58782))), D(57950), receipt);
            // The .jpg extension is expected to give the image/jpeg content type.
            Assert.Equal("image/jpeg", server.Last.Files[0].ContentType);
        }
    }
}
