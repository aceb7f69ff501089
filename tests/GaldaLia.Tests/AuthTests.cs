/*
 * Checks sign-in, sign-up and the requests that end an account session. Sign-in and sign-up are
 * answered first with a session, then with an intermediate step, and sign-in finally with an
 * error, showing which result type each server answer turns into and which status code the caller
 * sees. The account test shows that signing out and deleting the account both clear the shared
 * access token.
 */
using System.Threading.Tasks;
using GaldaLia.Classes.Auth;
using GaldaLia.Classes.Global;
using GaldaLia.Requests;
using Xunit;
using static ResourceStringDecoder;

namespace GaldaLia.Tests
{
    public class AuthTests
    {
        [Fact]
        public async Task SignIn_GivesTheSessionOrTheEmailCodeStepAndAWrongPasswordGivesTheError()
        {
            using var server = Gate.Open();
            var endpoint = InitializeWoWonder.ApiEndpoints.AuthenticationWoWonderUrl;
            server.Answer(Gate.PathOf(endpoint), "{\"api_status\":200,\"access_token\":\"token-9\",\"user_id\":\"8\"}");

            // The phone number, username, password and device id map onto their own fields, and
            // the device's time zone from AppTools is added.
            var session = await RequestSent.Answered<AuthObject>(server, RequestsAsync.Auth.PostAuthAsync("+20100", "ann", "secret", "device-1"), endpoint,
                "server_key", Gate.ServerKey, "phone_number", "+20100", "user_id", "ann", "password", "secret", "device_id", "device-1", "timezone", AppTools.GetTimeZone());
            Assert.Equal(("token-9", "8"), (session.AccessToken, session.UserId));

            server.Answer(Gate.PathOf(endpoint), "{\"api_status\":200,\"email_authentication\":\"1\",\"message\":\"code sent\",\"user_id\":\"8\"}");
            // An answer carrying email_authentication parses as AuthMessageObject instead of a
            // session. No form pairs are listed here, so only the endpoint and the result type are
            // checked.
            var emailStep = await RequestSent.Answered<AuthMessageObject>(server, RequestsAsync.Auth.PostAuthAsync("", "ann", "secret", "device-1"), endpoint);
            Assert.Equal(("code sent", "8"), (emailStep.Message, emailStep.UserId));

            server.Answer(Gate.PathOf(endpoint), "{\"api_status\":400,\"errors\":{\"error_id\":\"4\",\"error_text\":\"Wrong password\"}}");
            // Called directly to see the raw tuple: an api_status of 400 comes back as code 400
            // with an ErrorObject holding the server's error text.
            var (code, error) = await RequestsAsync.Auth.PostAuthAsync("", "ann", "wrong", "device-1");
            Assert.Equal((400, "Wrong password"), (code, ((ErrorObject)error).Errors.ErrorText));
        }

        [Fact]
        public async Task SignUp_GivesTheAccountOrTheConfirmationStep()
        {
            using var server = Gate.Open();
            var endpoint = InitializeWoWonder.ApiEndpoints.CreateNewAccountWoWonderUrl;
            server.Answer(Gate.PathOf(endpoint), "{\"api_status\":200,\"access_token\":\"token-9\",\"user_id\":\"8\"}");

            // The first name, last name and invite code are optional; the call at the end of this
            // test leaves them out.
            var account = await RequestSent.Answered<CreatAccountObject>(server, RequestsAsync.Auth.PostCreatNewUserAsync("ann@example.org", "ann", "secret", "secret", "female", "Ann", "Lee", "inv-1"), endpoint,
                "server_key", Gate.ServerKey, "first_name", "Ann", "last_name", "Lee", "email", "ann@example.org", "username", "ann", "password", "secret", "confirm_password", "secret", "gender", "female", "invite", "inv-1", "timezone", AppTools.GetTimeZone());
            Assert.Equal(("token-9", "8"), (account.AccessToken, account.UserId));

            server.Answer(Gate.PathOf(endpoint), "{\"api_status\":300,\"message\":\"confirm your email\",\"user_id\":\"8\"}");
            // An api_status of 300 is returned as code 220, paired with an AuthMessageObject
            // carrying the confirmation message.
            var (code, confirm) = await RequestsAsync.Auth.PostCreatNewUserAsync("ann@example.org", "ann", "secret", "secret", "female");
            Assert.Equal((220, "confirm your email"), (code, ((AuthMessageObject)confirm).Message));
        }

        [Fact]
        public async Task Account_SignsOutIsDeletedAndIsCheckedActive()
        {
            using var server = Gate.Open();
            Current.AccessToken = RequestSent.Token;
            // Sign-out targets the API root plus the relative path handed to DeleteTokenAsync,
            // query string included.
            var signOut = InitializeWoWonder.ApiEndpoints.ApiRoot + "delete-access-token?access_token=token-3";
            foreach (var endpoint in new[] { signOut, InitializeWoWonder.ApiEndpoints.DeleteUserUrl, InitializeWoWonder.ApiEndpoints.IsActiveUserUrl })
                server.Answer(Gate.PathOf(endpoint), "{\"api_status\":200}");

            await RequestSent.Answered<MessageObject>(server, RequestsAsync.Auth.IsActiveUserAsync("ann"), InitializeWoWonder.ApiEndpoints.IsActiveUserUrl,
                "app_id", Gate.ServerKey, DecodeString("", 58203), "ann");
            // The token travels in the query ("token-3"), and once the call succeeds
            // Current.AccessToken has become null.
            await RequestSent.Answered<MessageObject>(server, RequestsAsync.Auth.DeleteTokenAsync("delete-access-token?access_token=token-3"), signOut, "app_id", Gate.ServerKey);
            Assert.Equal("token-3", server.Last.Query["access_token"]);
            Assert.Null(Current.AccessToken);

            // Restored because the sign-out above left it null.
            Current.AccessToken = RequestSent.Token;
            await RequestSent.Answered<MessageObject>(server, RequestsAsync.Auth.DeleteUserAsync("secret"), InitializeWoWonder.ApiEndpoints.DeleteUserUrl,
                "app_id", Gate.ServerKey, DecodeString("", 58942), "secret");
            Assert.Null(Current.AccessToken);
        }
    }
}
