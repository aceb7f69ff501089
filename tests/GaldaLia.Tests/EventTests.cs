using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using GaldaLia.Classes.Event;
using GaldaLia.Classes.Global;
using GaldaLia.Requests;
using Xunit;
using static GaldaLia.Tests.CallTests;

namespace GaldaLia.Tests
{
    public class EventTests
    {
        /// <summary>
        /// The smallest successful answer, used wherever the checks read no more than the status.
        /// </summary>
        private const string Ok = "{\"api_status\":200}";

        [Fact]
        public async Task Events_CreateEditListFilterAndGetById()
        {
            // Gate.Open resets the static client state the tests share and starts a fresh server,
            // which is disposed when the test ends.
            using var server = Gate.Open();
            var cover = Path.Combine(Gate.TempFolder, "event-cover.jpg");
            File.WriteAllBytes(cover, new byte[] { 4, 5, 6 });

            // The answer carries event_id 12, which must come back as the EventId of the parsed
            // CreateEvent.
            var (result, sent) = await Send(server, InitializeWoWonder.ApiEndpoints.CreateEvent, "{\"api_status\":200,\"event_id\":12}", () => RequestsAsync.Event.CreateEvent("Fair", "Books", "Park", "2030-01-02", "2030-01-03", "10:00", "18:00", cover));
            Assert.Equal(12, Assert.IsType<CreateEvent>(result).EventId);
            // The positional arguments land in the form as name, description, location, start and
            // end date, then start and end time, so a swapped argument fails this tuple; the
            // server key travels as access_token.
            Assert.Equal((Gate.ServerKey, "Fair", "Books", "Park", "2030-01-02", "2030-01-03", "10:00", "18:00"), (sent.Form["access_token"], sent.Form["name"], sent.Form["description"], sent.Form["location"], sent.Form["start_date"], sent.Form["end_date"], sent.Form["start_time"], sent.Form["end_time"]));
            // The .jpg cover goes up as the part named file with type image/jpeg, and its three
            // bytes must arrive unchanged.
            Assert.Equal(("file", "image/jpeg"), (sent.Files[0].Field, sent.Files[0].ContentType));
            Assert.Equal(new byte[] { 4, 5, 6 }, sent.Files[0].Content);

            (result, sent) = await Send(server, InitializeWoWonder.ApiEndpoints.CreateEventUrl, Ok, () => RequestsAsync.Event.CreateEventAsync("Fair", "Park", "Books", "2030-01-02", "2030-01-03", "10:00", "18:00", cover));
            Assert.IsType<CodeObject>(result);
            Assert.Equal("18:00", sent.Form[""]);

            (result, sent) = await Send(server, InitializeWoWonder.ApiEndpoints.EditEvent, "{\"api_status\":200,\"message_data\":\"Saved\"}", () => RequestsAsync.Event.EditEvent("12", "Fair", "Books", "Park", "2030-01-02", "2030-01-03", "10:00", "19:00", cover));
            Assert.Equal("Saved", Assert.IsType<EditEventObject>(result).MessageData);
            Assert.Equal((Gate.ServerKey, "edit", "12", "19:00"), (sent.Form["access_token"], sent.Form["type"], sent.Form["event_id"], sent.Form["end_time"]));
            // Unlike creation, editing uploads the cover under the part name cover.
            Assert.Equal("cover", sent.Files[0].Field);

            (result, sent) = await Send(server, InitializeWoWonder.ApiEndpoints.EditEventUrl, Ok, () => RequestsAsync.Event.EditEventAsync("12", "Fair", "Park", "Books", "2030-01-02", "2030-01-03", "10:00", "19:00", cover));
            Assert.IsType<CodeObject>(result);
            Assert.Equal("19:00", sent.Form[""]);

            (result, sent) = await Send(server, InitializeWoWonder.ApiEndpoints.GetEventsUrl, Ok, () => RequestsAsync.Event.GetEventsAsync(new Dictionary<string, string> { ["offset"] = "5" }, "25"));
            Assert.IsType<CodeObject>(result);
            Assert.Equal(("25", "5"), (sent.Form[""], sent.Form["offset"]));

            (result, sent) = await Send(server, InitializeWoWonder.ApiEndpoints.GetEventsUrl, Ok, () => RequestsAsync.Event.GetFilteredEvents("40", new Dictionary<string, string> { ["fetch"] = "going" }));
            Assert.Equal(200, Assert.IsType<GetEventsObject>(result).Status);
            Assert.Equal((Gate.ServerKey, "40", "40", "going"), (sent.Form["hash"], sent.Form["offset"], sent.Form["past_offset"], sent.Form["fetch"]));

            (result, sent) = await Send(server, InitializeWoWonder.ApiEndpoints.GetEventById, Ok, () => RequestsAsync.Event.GetEventById("12"));
            Assert.Equal(200, Assert.IsType<GetEventByIdObject>(result).Status);
            Assert.Equal((Gate.ServerKey, "12"), (sent.Form["access_token"], sent.Form["event_id"]));

            (result, sent) = await Send(server, InitializeWoWonder.ApiEndpoints.GetApiV3Url, Ok, () => RequestsAsync.Event.GetEventByIdProfile("12"));
            Assert.Equal(200, Assert.IsType<GetEventByIdObject>(result).Status);
            Assert.Equal((Gate.ServerKey, "12"), (sent.Form["hash"], sent.Form["event_id"]));
        }

        [Fact]
        public async Task EventAttendance_GoingAndInterested()
        {
            using var server = Gate.Open();

            var (result, sent) = await Send(server, InitializeWoWonder.ApiEndpoints.GetGoToEventUrl, Ok, () => RequestsAsync.Event.GoToEvent("12"));
            // GoToEventObject keeps its status as text, so the expected value is the string 200,
            // while the other result types hold a number.
            Assert.Equal("200", Assert.IsType<GoToEventObject>(result).Status);
            Assert.Equal((Gate.ServerKey, "12"), (sent.Form["hash"], sent.Form["event_id"]));

            (result, sent) = await Send(server, InitializeWoWonder.ApiEndpoints.GoToEventUrl, Ok, () => RequestsAsync.Event.GoToEventAsync("12"));
            Assert.Equal(200, Assert.IsType<MessageObject>(result).Status);
            Assert.Equal("12", sent.Form[""]);

            (result, sent) = await Send(server, InitializeWoWonder.ApiEndpoints.InterestEventUrl, Ok, () => RequestsAsync.Event.InterestEventAsync("12"));
            Assert.IsType<CodeObject>(result);
            Assert.Equal("12", sent.Form[""]);

            (result, sent) = await Send(server, InitializeWoWonder.ApiEndpoints.UpdateEventUrl, Ok, () => RequestsAsync.Event.EventInterestedAsync("12"));
            Assert.Equal(200, Assert.IsType<InterestEventObject>(result).Status);
            // This call names the key server_key, where GoToEvent used hash.
            Assert.Equal((Gate.ServerKey, "12"), (sent.Form["server_key"], sent.Form["event_id"]));
        }
    }
}
