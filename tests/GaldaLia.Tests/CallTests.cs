/*
 * Tests the call, comment and event requests against a local API server through the gate. Send
 * answers an endpoint with a JSON body and runs the request. It checks that the request returned
 * 200 and reached the endpoint's path and query with the current access token appended. The call
 * test then compares the returned object and chosen form fields for each call kind. Another test
 * turns on API report mode with a trace listener and checks what failing requests write. The last
 * test checks error bodies and what a shut gate gives without reaching the server.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Linq;
using System.Threading.Tasks;
using GaldaLia.Classes.Call;
using GaldaLia.Classes.Global;
using GaldaLia.Requests;
using Stubs;
using Xunit;

namespace GaldaLia.Tests
{
    public class CallTests
    {
        /// <summary>
        /// Answers the endpoint with the JSON, makes the request, checks its 200 and the address it went to, and gives back what came back and what was sent.
        /// </summary>
        internal static async Task<(object Result, RecordedRequest Sent)> Send(ApiServer server, string endpoint, string json, Func<Task<(int, object)>> request)
        {
            // The answer has to be in place before the request is made.
            server.Answer(Gate.PathOf(endpoint), json);
            var (code, result) = await request();
            var address = new Uri(endpoint + Current.AccessToken);
            Assert.Equal(200, code);
            // Last is the most recent request, so this only holds when nothing else reaches the
            // server in between.
            Assert.Equal(address.AbsolutePath, server.Last.Path);
            Assert.Equal(address.Query.TrimStart('?'), string.Join("&", server.Last.Query.Select(q => q.Key + "=" + q.Value)));
            return (result, server.Last);
        }

        [Fact]
        public async Task Calls_StartCreateAnswerCloseDeleteAndSignal()
        {
            using var server = Gate.Open();
            // A fixed token, so Send's expected query reads access_token=user-token.
            Current.AccessToken = "user-token";
            const string ok = "{\"api_status\":200}";

            var (result, sent) = await Send(server, InitializeWoWonder.ApiEndpoints.StartCallUrl, ok, () => RequestsAsync.Call.StartCall("7", TypeCall.Video));
            // A body with only api_status 200 gives an empty string as the result.
            Assert.Equal("", result);
            // The is_other_online value comes from ResourceStringDecoder; recipient 7 and call
            // type video come from the arguments.
            Assert.Equal((Gate.ServerKey, "is_other_online", ResourceStringDecoder.DecodeString("", 60723), "7", "video"), (sent.Form["server_key"], sent.Form["type"], sent.Form["is_other_online"], sent.Form["recipient_id"], sent.Form["call_type"]));

            (result, sent) = await Send(server, InitializeWoWonder.ApiEndpoints.SendCall, "{\"data\":\"sent\",\"room_name\":\"room-1\"}", () => RequestsAsync.Call.StartWorkerCall("7", TypeCall.Audio));
            Assert.Equal("room-1", Assert.IsType<CreateNewCallAgoraObject>(result).RoomName);
            // The worker call carries the server key under user_id and maps TypeCall.Audio to
            // voice.
            Assert.Equal((Gate.ServerKey, "7", "send", "voice"), (sent.Form["user_id"], sent.Form["recipient_id"], sent.Form["send_call"], sent.Form["call_type"]));

            (result, sent) = await Send(server, InitializeWoWonder.ApiEndpoints.CallUserAgoraUrl, "{\"api_status\":200,\"status\":\"400\"}", () => RequestsAsync.Call.CallUser("7", TypeCall.Video));
            // The result is the body's status field, 400 here, while the code stays 200 because
            // api_status is 200.
            Assert.Equal("400", result);
            Assert.Equal((Gate.ServerKey, "call", "7", "video"), (sent.Form["s"], sent.Form["call_action"], sent.Form["recipient_id"], sent.Form["type"]));

            (result, sent) = await Send(server, InitializeWoWonder.ApiEndpoints.Website + "/api/v1/create-call?access_token=", "{\"api_status\":\"200\",\"room_name\":\"room-2\"}", () => RequestsAsync.Call.CreateNewCallAgoraAsync("7", TypeCall.Video, "c1", "calling", "user-token"));
            Assert.Equal("room-2", Assert.IsType<CreateNewCallAgoraObject>(result).RoomName);
            // type carries api_v4_function, and call_type carries the API_Request.type_video
            // constant rather than the word video.
            Assert.Equal((Gate.ServerKey, InitializeWoWonder.ApiEndpoints.api_v4_function, "7", API_Request.type_video, "c1", "calling"), (sent.Form["server_key"], sent.Form["type"], sent.Form["recipient_id"], sent.Form["call_type"], sent.Form["call_id"], sent.Form["status"]));

            (result, sent) = await Send(server, InitializeWoWonder.ApiEndpoints.AnswerCallAgoraUrl, ok, () => RequestsAsync.Call.AnswerCall("7", TypeCall.Audio));
            Assert.IsType<CheckForAnswerAgoraObject>(result);
            // Answering maps TypeCall.Audio to audio, unlike the worker call's voice.
            Assert.Equal((Gate.ServerKey, "accepted", "7", "audio"), (sent.Form["s"], sent.Form["call_action"], sent.Form["recipient_id"], sent.Form["type"]));

            (result, sent) = await Send(server, InitializeWoWonder.ApiEndpoints.CallTypeUrl, "{\"debug_data\":\"no_table\"}", () => RequestsAsync.Call.Close_Call_Agora("7"));
            Assert.Equal("", result);
            Assert.Equal((Gate.ServerKey, "call_type", "make", "7"), (sent.Form["server_key"], sent.Form["type"], sent.Form["call_type"], sent.Form["recipient_id"]));

            (result, sent) = await Send(server, InitializeWoWonder.ApiEndpoints.CallTypeUrl, "{\"debug_data\":\"no_table\"}", () => RequestsAsync.Call.Close_Call_Twilio("c1", TypeCall.Video));
            Assert.Equal("", result);
            // Closing a Twilio call sends call_type close with the call id and kind, while the
            // Agora close sends make with the recipient.
            Assert.Equal((Gate.ServerKey, "call_type", "close", "c1", "video"), (sent.Form["server_key"], sent.Form["type"], sent.Form["call_type"], sent.Form["call_id"], sent.Form["call_kind"]));

            (result, sent) = await Send(server, InitializeWoWonder.ApiEndpoints.DeleteCallUrl, ok, () => RequestsAsync.Call.DeleteCall("c1"));
            Assert.Equal("", result);
            // The delete_call value comes from ResourceStringDecoder.
            Assert.Equal((Gate.ServerKey, "delete_call", ResourceStringDecoder.DecodeString("", 58261), "c1"), (sent.Form["server_key"], sent.Form["type"], sent.Form["delete_call"], sent.Form["call_id"]));

            (result, sent) = await Send(server, InitializeWoWonder.ApiEndpoints.SendCallUrl, ok, () => RequestsAsync.Call.SendSGCall("room-3", TypeCall.Audio));
            Assert.Equal("", result);
            // These signalling calls put the server key under access_token, and TypeCall.Audio
            // becomes audio_call.
            Assert.Equal((Gate.ServerKey, "start_call", "send", "room-3", "audio_call"), (sent.Form["access_token"], sent.Form["action"], sent.Form["start_call"], sent.Form["room_id"], sent.Form["type"]));

            (result, sent) = await Send(server, InitializeWoWonder.ApiEndpoints.SendCallsUrl, ok, () => RequestsAsync.Call.SendSGCalls("room-3"));
            Assert.Equal("", result);
            Assert.Equal((Gate.ServerKey, "start_calls", "send", "room-3"), (sent.Form["access_token"], sent.Form["action"], sent.Form["start_calls"], sent.Form["room_id"]));
        }

        [Fact]
        public async Task FailedCalls_TraceTheirFormsWithoutTheServerKey()
        {
            using var server = Gate.Open();
            // Trace listeners and report mode are process-wide, so the finally block restores both
            // even when an assert in the loop fails.
            var trace = new StringWriter();
            var listener = new TextWriterTraceListener(trace);
            Trace.Listeners.Add(listener);
            InitializeWoWonder.SetApisReportMode = true;
            try
            {
                foreach (var (endpoint, request) in new (string, Func<Task<(int, object)>>)[]
                {
                    (InitializeWoWonder.ApiEndpoints.Website + "/api/v1/create-call", () => RequestsAsync.Call.CreateNewCallAgoraAsync("7", TypeCall.Video, "c1", "calling", "user-token")),
                    (InitializeWoWonder.ApiEndpoints.AnswerCallAgoraUrl, () => RequestsAsync.Call.AnswerCall("7", TypeCall.Audio)),
                    (InitializeWoWonder.ApiEndpoints.CallUserAgoraUrl, () => RequestsAsync.Call.CallUser("7", TypeCall.Video)),
                })
                {
                    // Each endpoint is answered with status 400 just before its own request.
                    server.Answer(Gate.PathOf(endpoint), "{\"api_status\":\"400\"}", 400);
                    Assert.Equal(400, (await request()).Item1);
                }
            }
            finally
            {
                InitializeWoWonder.SetApisReportMode = false;
                Trace.Listeners.Remove(listener);
            }

            // Three matches, one per failing request, show that each one wrote its form exactly
            // once with recipient_id=7.
            Assert.Equal(3, Regex.Matches(trace.ToString(), "recipient_id=7").Count);
            // The server key must not appear anywhere in the trace.
            Assert.DoesNotContain(Gate.ServerKey, trace.ToString());
        }

        [Fact]
        public async Task Errors_AnErrorAnswerGives400AndTheShutGateRefuses()
        {
            using var server = Gate.Open();
            const string error = "{\"api_status\":\"400\",\"errors\":{\"error_id\":\"5\",\"error_text\":\"No session\"}}";
            // Five requests from the Call, Comment and Event groups share one error body.
            var requests = new (string Endpoint, Func<Task<(int, object)>> Request)[]
            {
                (InitializeWoWonder.ApiEndpoints.StartCallUrl, () => RequestsAsync.Call.StartCall("7", TypeCall.Audio)),
                (InitializeWoWonder.ApiEndpoints.Website + "/api/v1/comments", () => RequestsAsync.Comment.GetPostCommentsAsync("p1", "10")),
                (InitializeWoWonder.ApiEndpoints.ApiUrl, () => RequestsAsync.Comment.GetCommentReply("c1", "0")),
                (InitializeWoWonder.ApiEndpoints.GetEventsUrl, () => RequestsAsync.Event.GetFilteredEvents("0", new System.Collections.Generic.Dictionary<string, string>())),
                (InitializeWoWonder.ApiEndpoints.GetEventById, () => RequestsAsync.Event.GetEventById("12")),
            };

            foreach (var (endpoint, request) in requests)
            {
                server.Answer(Gate.PathOf(endpoint), error, 400);
                var (code, result) = await request();
                Assert.Equal(400, code);
                // IsAssignableFrom accepts any ErrorObject subtype, as long as the error text was
                // parsed from the body.
                Assert.Equal("No session", Assert.IsAssignableFrom<ErrorObject>(result).Errors.ErrorText);
            }

            // Shut after the loop. The request count taken next shows that no later request
            // reaches the server.
            Gate.Shut();
            var sent = server.Requests.Count;
            var (shutCode, refusal) = await RequestsAsync.Call.StartCall("7", TypeCall.Audio);
            // With the gate shut, StartCall gives 404 and a string, while GetPostCommentsAsync
            // gives 506 and its own message.
            Assert.Equal(404, shutCode);
            Assert.IsType<string>(refusal);
            Assert.Equal((506, (object)"Check your internet connection"), await RequestsAsync.Comment.GetPostCommentsAsync("p1", "10"));
            // The unchanged count shows that neither request was sent.
            Assert.Equal(sent, server.Requests.Count);
        }
    }
}
