// Stand-in for Okio as the Square.OkIO binding names it: sinks, a byte buffer and a buffered sink that
// hands complete segments on to the sink below it, as Okio does.
using System;
using System.IO;

namespace Square.OkIO
{
    public interface ISink
    {
        void Write(OkBuffer source, long byteCount);

        void Flush();
    }

    public interface IBufferedSink : ISink
    {
        IBufferedSink Write(byte[] source, int offset, int byteCount);
    }

    public class OkBuffer
    {
        private readonly MemoryStream Bytes = new MemoryStream();
        private long ReadPosition;

        public long Size => Bytes.Length - ReadPosition;

        internal void Write(byte[] source, int offset, int count)
        {
            Bytes.Write(source, offset, count);
        }

        /// <summary>
        /// There is no check that byteCount fits what the buffer holds; Okio throws when asked to
        /// move more bytes than the source buffer has.
        /// </summary>
        internal void MoveTo(Stream target, long byteCount)
        {
            target.Write(Bytes.GetBuffer(), (int)ReadPosition, (int)byteCount);
            ReadPosition += byteCount;
            if (ReadPosition == Bytes.Length)
            {
                Bytes.SetLength(0);
                ReadPosition = 0;
            }
        }

        internal void MoveTo(OkBuffer target, long byteCount) => MoveTo(target.Bytes, byteCount);
    }

    public abstract class ForwardingSink : ISink
    {
        private readonly ISink Delegate;

        protected ForwardingSink(ISink @delegate)
        {
            Delegate = @delegate;
        }

        public virtual void Write(OkBuffer source, long byteCount)
        {
            Delegate.Write(source, byteCount);
        }

        public virtual void Flush()
        {
            Delegate.Flush();
        }
    }

    public static class OkIO
    {
        internal const int SegmentSize = 8192;

        public static IBufferedSink Buffer(ISink sink) => new BufferedSink(sink);

        internal static ISink Sink(Stream stream) => new StreamSink(stream);

        private sealed class BufferedSink : IBufferedSink
        {
            private readonly ISink Sink;
            private readonly OkBuffer Pending = new OkBuffer();

            internal BufferedSink(ISink sink)
            {
                Sink = sink;
            }

            public IBufferedSink Write(byte[] source, int offset, int byteCount)
            {
                Pending.Write(source, offset, byteCount);
                var complete = Pending.Size - Pending.Size % SegmentSize;
                if (complete > 0)
                    Sink.Write(Pending, complete);
                return this;
            }

            public void Write(OkBuffer source, long byteCount)
            {
                source.MoveTo(Pending, byteCount);
                var complete = Pending.Size - Pending.Size % SegmentSize;
                if (complete > 0)
                    Sink.Write(Pending, complete);
            }

            public void Flush()
            {
                if (Pending.Size > 0)
                    Sink.Write(Pending, Pending.Size);
                Sink.Flush();
            }
        }

        private sealed class StreamSink : ISink
        {
            private readonly Stream Stream;

            internal StreamSink(Stream stream)
            {
                Stream = stream;
            }

            public void Write(OkBuffer source, long byteCount)
            {
                source.MoveTo(Stream, byteCount);
            }

            public void Flush()
            {
                Stream.Flush();
            }
        }
    }
}
