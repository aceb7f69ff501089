using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GaldaLia.JobWorker;
using Xunit;

namespace GaldaLia.Tests
{
    public class FileUploaderTests : IDisposable
    {
        private const string Answer = "{\"api_status\":200,\"message_data\":[]}";
        private readonly string FilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
        /// <summary>
        /// Byte i holds i mod 256, so a part that was cut short or reordered fails the byte
        /// comparison.
        /// </summary>
        private readonly byte[] FileBytes = Enumerable.Range(0, 50000).Select(i => (byte)i).ToArray();

        public FileUploaderTests()
        {
            File.WriteAllBytes(FilePath, FileBytes);
        }

        public void Dispose()
        {
            File.Delete(FilePath);
        }

        private sealed class View : FileUploaderContract.IView
        {
            internal readonly List<int> Progress = new List<int>();
            /// <summary>
            /// Continuations run asynchronously, so the awaiting test does not resume inside the
            /// uploader's own call to the view.
            /// </summary>
            internal readonly TaskCompletionSource<string> Done = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            internal bool Completed;

            /// <summary>
            /// TrySetResult keeps only the first outcome; a later error or completion is ignored
            /// instead of throwing.
            /// </summary>
            public void ShowErrorMessage(string message) => Done.TrySetResult("error: " + message);

            public void UploadCompleted(string json)
            {
                Completed = true;
                Done.TrySetResult(json);
            }

            public void UploadProgress(int progress) => Progress.Add(progress);
        }

        /// <summary>
        /// A host's main thread: keeps what is posted to it until the test runs it.
        /// </summary>
        private sealed class MainThread : SynchronizationContext
        {
            /// <summary>
            /// A concurrent queue lets posts arrive from other threads while the test thread drains
            /// it.
            /// </summary>
            internal readonly ConcurrentQueue<(SendOrPostCallback, object)> Posted = new ConcurrentQueue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state) => Posted.Enqueue((d, state));

            internal void RunPosted()
            {
                // Runs the posts in arrival order, including any queued during the drain, until
                // the queue is empty.
                while (Posted.TryDequeue(out var post))
                    post.Item1(post.Item2);
            }
        }

        /// <summary>
        /// Lat is set without Lng; the first test shows that this path then sends no lat field, and
        /// the second test adds Lng.
        /// </summary>
        private static FileModel Message() => new FileModel { UserId = "7", PageId = "3", GroupId = "9", MessageHashId = "hash-1", Text = "look", ReplyId = "12", Lat = "30.1" };

        /// <summary>
        /// Each chat kind chooses the type query value and the form field that names the target;
        /// for example, PageChat sends type send_page_message with page_id 3.
        /// </summary>
        [Theory]
        [InlineData("Chat", "send_message", "user_id", "7")]
        [InlineData("PageChat", "send_page_message", "page_id", "3")]
        [InlineData("GroupChat", "send_group_message", "group_id", "9")]
        public async Task OnFileSelected_UploadsTheFileWithProgress(string typePage, string type, string target, string targetId)
        {
            using var server = Gate.Open();
            server.Answer(Gate.PathOf(InitializeWoWonder.ApiEndpoints.SendMessage), Answer);
            var view = new View();

            SynchronizationContext.SetSynchronizationContext(null); // no main-thread loop: the view hears the upload on its own thread, in order
            new FileUploaderPresenter(view, new FileUploaderModel()).OnFileSelected(typePage, FilePath, Message());

            // The 30-second limit turns a hung upload into a failure instead of a blocked run.
            Assert.Equal(Answer, await view.Done.Task.WaitAsync(TimeSpan.FromSeconds(30)));
            Assert.Equal(100, view.Progress.Last());
            // Progress values must never go down, and the last one must be 100.
            Assert.Equal(view.Progress.OrderBy(p => p), view.Progress);
            var sent = server.Last;
            Assert.Equal(type, sent.Query["type"]);
            Assert.Equal("fileToUpload", sent.Files.Single().Field);
            Assert.Equal(Path.GetFileName(FilePath), sent.Files.Single().FileName);
            Assert.Equal(FileBytes, sent.Files.Single().Content);
            Assert.Equal(Gate.ServerKey, sent.Form["timestamp"]);
            Assert.Equal("hash-1", sent.Form["message_hash_id"]);
            Assert.Equal(targetId, sent.Form[target]);
            Assert.Equal("look", sent.Form["text"]);
            Assert.Equal("12", sent.Form["reply_id"]);
            Assert.False(sent.Form.ContainsKey("lat"));
        }

        [Fact]
        public async Task OnFileSelectedWithoutShowProgress_UploadsTheFile()
        {
            using var server = Gate.Open();
            server.Answer(Gate.PathOf(InitializeWoWonder.ApiEndpoints.SendMessage), Answer);
            var view = new View();
            var message = Message();
            message.Lng = "31.2";

            new FileUploaderPresenter(view, new FileUploaderModel()).OnFileSelectedWithoutShowProgress("Chat", FilePath, message);

            Assert.Equal(Answer, await view.Done.Task.WaitAsync(TimeSpan.FromSeconds(30)));
            Assert.Empty(view.Progress);
            Assert.Equal(FileBytes, server.Last.Files.Single().Content);
            Assert.Equal(("30.1", "31.2"), (server.Last.Form["lat"], server.Last.Form["lng"]));
        }

        [Fact]
        public async Task Uploads_ReportTheirErrorsAndStopWhenCancelled()
        {
            using var server = Gate.Open();
            var path = Gate.PathOf(InitializeWoWonder.ApiEndpoints.SendMessage);
            var empty = new View();
            // An empty path is refused with Please select a file before anything is sent, so the
            // server log stays empty.
            new FileUploaderPresenter(empty, new FileUploaderModel()).OnFileSelected("Chat", "", Message());
            Assert.Equal("error: Please select a file", await empty.Done.Task);
            Assert.Empty(server.Requests);

            // A 400 answer reaches the view as error: followed by the raw answer body.
            server.Answer(path, "{\"api_status\":\"400\"}", 400);
            var refused = new View();
            new FileUploaderPresenter(refused, new FileUploaderModel()).OnFileSelectedWithoutShowProgress("Chat", FilePath, Message());
            Assert.Equal("error: {\"api_status\":\"400\"}", await refused.Done.Task.WaitAsync(TimeSpan.FromSeconds(30)));

            server.Answer(path, Answer);
            var unread = new View();
            // A path with no file behind it must still end in an error message and not hang.
            new FileUploaderPresenter(unread, new FileUploaderModel()).OnFileSelected("Chat", FilePath + ".gone.png", Message());
            Assert.StartsWith("error: ", await unread.Done.Task.WaitAsync(TimeSpan.FromSeconds(30)));

            var cancelled = new View();
            var mainThread = new MainThread();
            var presenter = new FileUploaderPresenter(cancelled, new FileUploaderModel());
            // The holding context is set only around OnFileSelected, so the presenter captures it
            // while the test's own awaits below run without it.
            SynchronizationContext.SetSynchronizationContext(mainThread);
            presenter.OnFileSelected("Chat", FilePath, Message());
            SynchronizationContext.SetSynchronizationContext(null);
            // Polls every 20 ms until the server has recorded two requests, then waits 300 ms more
            // so the upload is under way before Cancel.
            while (server.Requests.Count < 2)
                await Task.Delay(20);
            await Task.Delay(300);
            presenter.Cancel();
            // The callbacks posted during the upload run only now, after Cancel, so neither
            // progress nor completion may reach the view.
            mainThread.RunPosted();

            Assert.False(cancelled.Completed);
            Assert.Empty(cancelled.Progress);
        }
    }
}
