/*
 * Covers start-up behaviour. Initialize is run with licence data while the gate is shut, and must
 * fail without storing any settings. GetSettingsAsync posts the server key and reads both a
 * success reply and an error reply from a local server. ChatUtils.GetMessage is checked against
 * text encrypted in the test itself.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using GaldaLia.Classes.Global;
using InAppBilling.InAppCore;
using Xunit;

namespace GaldaLia.Tests
{
    public class StartTests
    {
        [Fact]
        public async Task Initialize_RefusesLicenceDataAndKeepsTheGateShut()
        {
            // Shutting the gate first means no server answers, which is why GetSettingsAsync below
            // is expected to give 404 with a plain string result.
            Gate.Shut();

            var error = HostContext.Run(() => InitializeWoWonder.Initialize("licence€*€data", "com.example.social", false, false));

            // The expected error message is read through ResourceStringDecoder rather than written
            // out.
            Assert.Equal(ResourceStringDecoder.GetString2("", 57588), error?.Message);
            Assert.Equal((null, false), InitializeWoWonder.SettingsResult);
            var (code, result) = await Current.GetSettingsAsync();
            Assert.Equal(404, code);
            Assert.IsType<string>(result);
        }

        [Fact]
        public async Task GetSettingsAsync_PostsTheServerKeyAndReadsTheSettings()
        {
            using var server = Gate.Open();
            var path = Gate.PathOf(InitializeWoWonder.Options.LookupText41);
            // Answer sets the reply body for that path; with no status given, a 200 is expected.
            server.Answer(path, "{\"api_status\":200}");

            var (code, result) = await Current.GetSettingsAsync();

            Assert.Equal(200, code);
            Assert.Equal(200, Assert.IsType<GetSiteSettingsObject>(result).Status);
            Assert.Equal(path, server.Last.Path);
            // The server key is sent as the form field data.
            Assert.Equal(Gate.ServerKey, server.Last.Form["data"]);

            // In this reply api_status is the string "400" and the HTTP status is 400; the result
            // must parse to ErrorObject with the error text under Errors.ErrorText.
            server.Answer(path, "{\"api_status\":\"400\",\"errors\":{\"error_id\":\"5\",\"error_text\":\"No session\"}}", 400);
            (code, result) = await Current.GetSettingsAsync();

            Assert.Equal(400, code);
            Assert.Equal("No session", Assert.IsType<ErrorObject>(result).Errors.ErrorText);
        }

        [Fact]
        public void GetMessage_DecryptsWithTheHashIdAndLeavesPlainTextAlone()
        {
            const string hashId = "8f1c2d";
            using var aes = Aes.Create();
            aes.Mode = CipherMode.ECB;
            // "8f1c2d" is six UTF-8 bytes, and padding with ten NULs makes a 16-byte AES-128 key.
            // The 12-byte message plus PKCS7 padding fills one 16-byte block, which is then
            // Base64-encoded.
            aes.Key = Encoding.UTF8.GetBytes(hashId.PadRight(16, '\0'));
            var plain = Encoding.UTF8.GetBytes("Hello, world");
            var cipher = Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));

            Assert.Equal("Hello, world", ChatUtils.GetMessage(cipher, hashId));
            // With an empty hash id the input comes back unchanged, and empty text gives empty
            // text.
            Assert.Equal(cipher, ChatUtils.GetMessage(cipher, ""));
            Assert.Equal("", ChatUtils.GetMessage("", hashId));
        }
    }
}
