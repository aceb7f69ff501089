/*
 * Checks the licence gate and the shared client plumbing that every request passes through. It
 * covers what ValidateLicense does when the stored licence is missing, shows that an empty access
 * token key keeps requests off the wire and that retryable statuses are sent again, and checks
 * that each union JSON converter round-trips every shape it reads. Each test starts from
 * Gate.Open, which resets the static state the tests share.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using Xunit;

namespace GaldaLia.Tests
{
    public class GateTests
    {
        [Fact]
        public void ValidateLicense_WithoutTheStoredLicenceShutsTheGate()
        {
            using var server = Gate.Open();
            // Validation passes with the state that Gate.Open leaves; clearing Ps then makes the
            // next validation throw.
            ApiTraceLogger.ValidateLicense();
            LicenseKeys.Ps = "";

            // The throw still leaves the gate shut, with IsValid false and the access token key
            // set to an empty string.
            Assert.Throws<ArgumentNullException>(ApiTraceLogger.ValidateLicense);
            Assert.False(ApiTraceLogger.LicenseState.IsValid);
            Assert.Equal("", LicenseKeys.AccessTokenKey);
        }

        [Fact]
        public async Task Requests_WithAnEmptyAccessTokenKeySendNothing()
        {
            using var server = Gate.Open();
            var path = Gate.PathOf(InitializeWoWonder.Options.LookupText41);
            server.Answer(path, "{\"api_status\":200}");
            // The case under test is an empty key, not a null one.
            LicenseKeys.AccessTokenKey = "";

            var (code, _) = await Current.GetSettingsAsync();
            await Assert.ThrowsAsync<Exception>(() => ApiResponseParser.WithRetry(() => ApiResponseParser.Client.GetAsync(server.Address), 1));

            // The settings call reports 404 and no login, and the server never sees the settings
            // path; the raw WithRetry call above fails with an exception.
            Assert.Equal(404, code);
            Assert.False(ApiTraceLogger.LicenseState.IsLoggedIn);
            Assert.DoesNotContain(server.Requests, request => request.Path == path);
        }

        [Fact]
        public async Task Requests_AnsweredWithARetryableStatusAreSentAgain()
        {
            using var server = Gate.Open();
            var path = Gate.PathOf(InitializeWoWonder.Options.LookupText41);
            // Every answer on the settings path is 503, so both calls below keep resending until
            // their attempts run out.
            server.Answer(path, "{}", 503);

            await Current.GetSettingsAsync();
            await ApiResponseParser.WithRetry(() => ApiResponseParser.Client.GetAsync(server.Address + path.TrimStart('/')), 1);

            // The count covers the sends of both calls together.
            Assert.Equal(5 + 2, server.Requests.Count(request => request.Path == path));
        }

        /// <summary>
        /// Each row names a converter type, a JSON text of one shape and the public field of the
        /// union that this shape must fill; nested converters are named with the + separator used
        /// in reflection type names.
        /// </summary>
        [Theory]
        [InlineData("MessageUserUnionConverter", "true", "Bool")]
        [InlineData("MessageUserUnionConverter", "{}", "UserDataClass")]
        [InlineData("ReplyUnionConverter", "[]", "AnythingArray")]
        [InlineData("ReplyUnionConverter", "{}", "ReplyClass")]
        [InlineData("UserDataUnionConverter", "true", "Bool")]
        [InlineData("UserDataUnionConverter", "{}", "UserDataClass")]
        [InlineData("UserDataUnionConverter", "[]", "AnythingArray")]
        [InlineData("PostDataUnionConverter", "true", "Bool")]
        [InlineData("PostDataUnionConverter", "[]", "AnythingArray")]
        [InlineData("PostDataUnionConverter", "{}", "PostClass")]
        [InlineData("DetailsUnionConverter", "true", "Bool")]
        [InlineData("DetailsUnionConverter", "[]", "AnythingArray")]
        [InlineData("DetailsUnionConverter", "{}", "DetailsClass")]
        [InlineData("PartsUnionConverter", "false", "Bool")]
        [InlineData("PartsUnionConverter", "{}", "PartClass")]
        [InlineData("LastMessageUnionConverter", "{}", "LastMessageClass")]
        [InlineData("LastMessageUnionConverter", "[]", "AnythingArray")]
        [InlineData("NotificationSettingsConverter", "\"1\"", "String")]
        [InlineData("NotificationSettingsConverter", "{}", "NotificationSettingsClass")]
        [InlineData("FieldsUnionConverter", "{}", "FieldsList")]
        [InlineData("FieldsUnionConverter", "[]", "AnythingArray")]
        [InlineData("GaldaLia.Classes.Global.GetGeneralDataObject+AnnouncementUnionConverter", "true", "Bool")]
        [InlineData("GaldaLia.Classes.Global.GetGeneralDataObject+AnnouncementUnionConverter", "{}", "AnnouncementClass")]
        [InlineData("GaldaLia.Classes.User.ActivityDataObject+PostDataUnionConverter", "true", "Bool")]
        [InlineData("GaldaLia.Classes.User.ActivityDataObject+PostDataUnionConverter", "{}", "PostDataClass")]
        [InlineData("SharedFromUnionJsonConverter", "true", "Bool")]
        [InlineData("SharedFromUnionJsonConverter", "{}", "SharedFromClass")]
        [InlineData("SharedInfoUnionJsonConverter", "true", "Bool")]
        [InlineData("SharedInfoUnionJsonConverter", "{}", "SharedInfoClass")]
        [InlineData("MutualFriendsJsonConverter", "\"3\"", "String")]
        [InlineData("MutualFriendsJsonConverter", "[\"1\"]", "StringArray")]
        [InlineData("FundDataUnionJsonConverter", "{}", "FundDataClass")]
        [InlineData("FundDataUnionJsonConverter", "[]", "AnythingArray")]
        [InlineData("JobInfoUnionJsonConverter", "{}", "JobInfoClass")]
        [InlineData("JobInfoUnionJsonConverter", "[]", "AnythingArray")]
        [InlineData("RecipientUnionConverter", "\"x\"", "Text")]
        [InlineData("RecipientUnionConverter", "{}", "RecipientClass")]
        [InlineData("ProductUnionConverter", "{}", "ProductClass")]
        [InlineData("ProductUnionConverter", "[]", "AnythingArray")]
        [InlineData("ProductUnionConverter", "true", "Bool")]
        [InlineData("EventUnionConverter", "{}", "EventClass")]
        [InlineData("EventUnionConverter", "[]", "AnythingArray")]
        [InlineData("FundUnionConverter", "{}", "PurpleFund")]
        [InlineData("FundUnionConverter", "[]", "AnythingArray")]
        [InlineData("OfferUnionConverter", "{}", "OfferClass")]
        [InlineData("OfferUnionConverter", "[]", "AnythingArray")]
        [InlineData("BlogUnionConverter", "{}", "BlogClass")]
        [InlineData("BlogUnionConverter", "true", "Bool")]
        public void UnionConverters_ReadAndWriteEachOfTheirShapes(string converterName, string json, string field)
        {
            // GetType with throwOnError set fails the row on a misspelt name, and the converter is
            // taken from its static Instance field.
            var converter = (JsonConverter)typeof(ApiResponseParser).Assembly.GetType(converterName, true).GetField("Instance").GetValue(null);
            var reader = new JsonTextReader(new StringReader(json));
            // Advances to the first token, since ReadJson starts from the reader's current token.
            reader.Read();

            var union = converter.ReadJson(reader, typeof(object), null, JsonSerializer.CreateDefault());
            var written = new StringWriter();
            // The union is written back and the output is read again, so the round trip can be
            // compared with the first read.
            converter.WriteJson(new JsonTextWriter(written), union, JsonSerializer.CreateDefault());
            var writtenReader = new JsonTextReader(new StringReader(written.ToString()));
            writtenReader.Read();
            var shape = union.GetType().GetField(field);

            // The named field must be filled, and the reread union must hold a value of the same
            // type in that same field; a converter that wrote a different shape would leave the
            // field null.
            Assert.NotNull(shape.GetValue(union));
            Assert.Equal(shape.GetValue(union).GetType(), shape.GetValue(converter.ReadJson(writtenReader, typeof(object), null, JsonSerializer.CreateDefault()))?.GetType());
        }
    }
}
