/*
 * Wraps an OkHttp request body so that sending it reports upload progress to a listener. Content
 * type and length come from the wrapped body. WriteTo puts a ProgressSink in front of the real
 * sink, buffers it, lets the wrapped body write through it and then flushes. Each chunk that
 * reaches ProgressSink.Write is forwarded, added to a running total and reported along with the
 * wrapped body's length.
 */
using System;
using Square.OkHttp3;
using Square.OkIO;

namespace GaldaLia.JobWorker
{
    public class CountingRequestBody : RequestBody
    {
        /// <summary>
        /// The wrapped body that supplies every byte, the media type and the length.
        /// </summary>
        private readonly RequestBody RequestBody;
        private readonly ICountingRequestBodyListener Listener;

        public CountingRequestBody(RequestBody @delegate, ICountingRequestBodyListener listener)
        {
            try
            {
                RequestBody = @delegate;
                Listener = listener;
            }
            catch (Exception exception)
            {
                ApiTraceLogger.LogException(exception, nameof(CountingRequestBody), nameof(CountingRequestBody), 23);
            }
        }
        public override MediaType ContentType()
        {
            return RequestBody.ContentType();
        }
        /// <summary>
        /// If the wrapped body throws IOException, the error is logged and -1 is returned, OkHttp's
        /// value for an unknown length.
        /// </summary>
        public override long ContentLength()
        {
            try
            {
                return RequestBody.ContentLength();
            }
            catch (System.IO.IOException exception)
            {
                ApiTraceLogger.LogException(exception, nameof(ContentLength), nameof(CountingRequestBody), 40);
            }

            return -1;
        }
        public override void WriteTo(IBufferedSink sink)
        {
            try
            {
                // The buffer gathers the wrapped body's writes and hands them to ProgressSink in
                // chunks, and ProgressSink passes them on to the real sink.
                var bufferedSink = OkIO.Buffer(new ProgressSink(this, sink));
                RequestBody.WriteTo(bufferedSink);
                // Without this flush, bytes still held in the buffer would never reach the
                // ProgressSink, the real sink or the listener.
                bufferedSink.Flush();
            }
            catch (Exception exception)
            {
                ApiTraceLogger.LogException(exception, nameof(WriteTo), nameof(CountingRequestBody), 58);
                // Rethrown after logging so the HTTP call fails instead of finishing with a
                // partial body.
                throw;
            }
        }

        public interface ICountingRequestBodyListener
        {
            /// <summary>
            /// contentLength is -1 when the wrapped body's length is unknown or could not be read.
            /// </summary>
            void OnRequestProgress(long bytesWritten, long contentLength);
        }

        internal sealed class ProgressSink : ForwardingSink
        {
            private readonly CountingRequestBody CountingRequestBody;

            /// <summary>
            /// Starts at zero, and WriteTo builds a fresh ProgressSink on each call, so every send
            /// counts from zero.
            /// </summary>
            internal long bytesWritten;

            internal ProgressSink(CountingRequestBody body, IBufferedSink sink) : base(sink)
            {
                try
                {
                    CountingRequestBody = body;
                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception, nameof(ProgressSink), nameof(CountingRequestBody), 77);
                }
            }

            public override void Write(OkBuffer source, long byteCount)
            {
                try
                {
                    base.Write(source, byteCount);
                    // Counted only after the forward succeeds. For example, chunks of 8192 and
                    // 1808 bytes report totals of 8192 and then 10000.
                    bytesWritten += byteCount;
                    // ContentLength is asked again for every chunk rather than once per send.
                    CountingRequestBody.Listener.OnRequestProgress(this.bytesWritten, CountingRequestBody.ContentLength());
                }
                catch (Exception exception)
                {
                    ApiTraceLogger.LogException(exception, nameof(Write), nameof(CountingRequestBody), 91);
                    throw;
                }
            }
        }
    }
}
