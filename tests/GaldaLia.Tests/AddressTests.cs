using System.Threading.Tasks;
using GaldaLia.Classes.Address;
using GaldaLia.Classes.Global;
using GaldaLia.Requests;
using Xunit;

namespace GaldaLia.Tests
{
    public class AddressTests
    {
        [Fact]
        public async Task Addresses_AreListedCreatedEditedAndDeleted()
        {
            using var server = Gate.Open();
            // Answered compares the access_token query of endpoints ending in access_token= with
            // this same token, so it must be set before any call.
            Current.AccessToken = RequestSent.Token;
            var endpoint = InitializeWoWonder.ApiEndpoints.AddressUrl;
            // One answer serves all four calls: its data list feeds the list result, and its
            // message "done" feeds the create and edit results.
            server.Answer(Gate.PathOf(endpoint), "{\"api_status\":200,\"message\":\"done\",\"data\":[{\"id\":\"7\",\"name\":\"Home\"}]}");

            // The limit and offset arguments must reach the server unchanged as form fields: 10 as
            // limit, 5 as offset.
            var list = await RequestSent.Answered<AddressObject>(server, RequestsAsync.Address.GetAddressListAsync("10", "5"), endpoint,
                "server_key", Gate.ServerKey, "type", "addresses", "limit", "10", "offset", "5");
            Assert.Equal("Home", list.DataAddress[0].Name);

            var created = await RequestSent.Answered<CreateAddressObject>(server, RequestsAsync.Address.CreateAddressAsync("Ann", "555", "EG", "Cairo", "11511", "Nile St"), endpoint,
                "server_key", Gate.ServerKey, "type", "create", "name", "Ann", "phone", "555", "country", "EG", "city", "Cairo", "zip", "11511", "address", "Nile St");
            Assert.Equal("done", created.Message);

            var edited = await RequestSent.Answered<CreateAddressObject>(server, RequestsAsync.Address.EditAddressAsync("7", "Ann", "556", "EG", "Giza", "12511", "Pyramid St"), endpoint,
                "server_key", Gate.ServerKey, "type", "update", "address_id", "7", "name", "Ann", "phone", "556", "country", "EG", "city", "Giza", "zip", "12511", "address", "Pyramid St");
            Assert.Equal("done", edited.Message);

            // The delete answer is only checked for status, type MessageObject, path and fields.
            await RequestSent.Answered<MessageObject>(server, RequestsAsync.Address.DeleteAddressesAsync("7"), endpoint,
                "server_key", Gate.ServerKey, "type", "delete", "address_id", "7");
        }
    }
}
