// Stand-in for OkHttp as the Square.OkHttp3 binding names it: a client, requests, request bodies and
// multipart bodies. A call hands on to System.Net.Http: each request body is written through an Okio
// sink into the HTTP request stream, so what a body writes really goes out and can be counted.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Java.Util.Concurrent;
using Square.OkIO;

namespace Square.OkHttp3
{
    public sealed class MediaType
    {
        private readonly string Text;

        private MediaType(string text)
        {
            Text = text;
        }

        /// <summary>
        /// Any non-null text is kept as given, unchecked; OkHttp gives null for a string that is
        /// not a well-formed media type.
        /// </summary>
        public static MediaType Parse(string text) => text == null ? null : new MediaType(text);

        public override string ToString() => Text;
    }

    public abstract class RequestBody
    {
        public abstract MediaType ContentType();

        public virtual long ContentLength() => -1;

        public abstract void WriteTo(IBufferedSink sink);

        public static RequestBody Create(Java.IO.File file, MediaType contentType) => new FileBody(file, contentType);

        /// <summary>
        /// Always encodes as UTF-8 and leaves the type as given; OkHttp uses the charset the type
        /// names, and when it names none, uses UTF-8 and adds charset=utf-8 to the type.
        /// </summary>
        public static RequestBody Create(string content, MediaType contentType) => new BytesBody(Encoding.UTF8.GetBytes(content), contentType);

        private sealed class FileBody : RequestBody
        {
            private readonly Java.IO.File File;
            private readonly MediaType Type;

            internal FileBody(Java.IO.File file, MediaType type)
            {
                File = file;
                Type = type;
            }

            public override MediaType ContentType() => Type;

            public override long ContentLength() => File.Length();

            public override void WriteTo(IBufferedSink sink)
            {
                using var stream = System.IO.File.OpenRead(File.Path);
                var chunk = new byte[OkIO.OkIO.SegmentSize];
                int read;
                while ((read = stream.Read(chunk, 0, chunk.Length)) > 0)
                    sink.Write(chunk, 0, read);
            }
        }

        private sealed class BytesBody : RequestBody
        {
            private readonly byte[] Bytes;
            private readonly MediaType Type;

            internal BytesBody(byte[] bytes, MediaType type)
            {
                Bytes = bytes;
                Type = type;
            }

            public override MediaType ContentType() => Type;

            public override long ContentLength() => Bytes.Length;

            public override void WriteTo(IBufferedSink sink) => sink.Write(Bytes, 0, Bytes.Length);
        }
    }

    public sealed class MultipartBody : RequestBody
    {
        public static readonly MediaType Form = MediaType.Parse("multipart/form-data");

        private readonly List<Part> Parts;

        private MultipartBody(List<Part> parts)
        {
            Parts = parts;
        }

        /// <summary>
        /// The bare form type, with no boundary parameter; OkHttp's multipart body reports its
        /// boundary in the type too.
        /// </summary>
        public override MediaType ContentType() => Form;

        public override void WriteTo(IBufferedSink sink)
        {
            var bytes = ToHttpContent().ReadAsByteArrayAsync().GetAwaiter().GetResult();
            sink.Write(bytes, 0, bytes.Length);
        }

        internal HttpContent ToHttpContent()
        {
            var content = new MultipartFormDataContent();
            foreach (var part in Parts)
            {
                if (part.FileName == null)
                    content.Add(new BodyContent(part.Body), part.Name);
                else
                    content.Add(new BodyContent(part.Body), part.Name, part.FileName);
            }
            return content;
        }

        public sealed class Part
        {
            internal string Name;
            internal string FileName;
            internal RequestBody Body;

            public static Part CreateFormData(string name, string fileName, RequestBody body) => new Part { Name = name, FileName = fileName, Body = body };
        }

        public sealed class Builder
        {
            private readonly List<Part> Parts = new List<Part>();

            /// <summary>
            /// The type is ignored, and parts always go out as form data; OkHttp uses the type
            /// given, or multipart/mixed when none is set.
            /// </summary>
            public Builder SetType(MediaType type) => this;

            public Builder AddPart(Part part)
            {
                Parts.Add(part);
                return this;
            }

            public Builder AddFormDataPart(string name, string value) => AddPart(Part.CreateFormData(name, null, Create(value, null)));

            public MultipartBody Build() => new MultipartBody(Parts);
        }
    }

    /// <summary>
    /// A request body as the content of a System.Net.Http request: written through an Okio sink into the request stream.
    /// </summary>
    internal sealed class BodyContent : HttpContent
    {
        private readonly RequestBody Body;

        internal BodyContent(RequestBody body)
        {
            Body = body;
            if (body.ContentType() != null)
                Headers.ContentType = MediaTypeHeaderValue.Parse(body.ContentType().ToString());
        }

        protected override Task SerializeToStreamAsync(Stream stream, TransportContext context)
        {
            var sink = OkIO.OkIO.Buffer(OkIO.OkIO.Sink(stream));
            Body.WriteTo(sink);
            sink.Flush();
            return Task.CompletedTask;
        }

        protected override bool TryComputeLength(out long length)
        {
            length = Body.ContentLength();
            return length >= 0;
        }
    }

    public sealed class Request
    {
        internal string Url;
        internal RequestBody Body;

        public sealed class Builder
        {
            private readonly Request Request = new Request();

            public Builder Url(string url)
            {
                Request.Url = url;
                return this;
            }

            public Builder Post(RequestBody body)
            {
                Request.Body = body;
                return this;
            }

            public Request Build() => Request;
        }
    }

    public sealed class Response
    {
        private readonly ResponseBody ResponseBody;

        internal Response(HttpResponseMessage message)
        {
            IsSuccessful = message.IsSuccessStatusCode;
            ResponseBody = new ResponseBody(message.Content.ReadAsStringAsync().GetAwaiter().GetResult());
        }

        public bool IsSuccessful { get; }

        public ResponseBody Body() => ResponseBody;
    }

    public sealed class ResponseBody
    {
        private readonly string Text;

        internal ResponseBody(string text)
        {
            Text = text;
        }

        public string String() => Text;
    }

    public interface ICall
    {
        Response Execute();
    }

    public sealed class OkHttpClient
    {
        private readonly HttpClient Client;

        private OkHttpClient(TimeSpan timeout)
        {
            Client = new HttpClient { Timeout = timeout };
        }

        public ICall NewCall(Request request) => new Call(Client, request);

        private sealed class Call : ICall
        {
            private readonly HttpClient Client;
            private readonly Request Request;

            internal Call(HttpClient client, Request request)
            {
                Client = client;
                Request = request;
            }

            public Response Execute()
            {
                var content = Request.Body is MultipartBody multipart ? multipart.ToHttpContent() : new BodyContent(Request.Body);
                using var message = Client.PostAsync(Request.Url, content).GetAwaiter().GetResult();
                return new Response(message);
            }
        }

        public sealed class Builder
        {
            private TimeSpan ReadTimeoutValue = TimeSpan.FromSeconds(10);
            private TimeSpan WriteTimeoutValue = TimeSpan.FromSeconds(10);

            public Builder ReadTimeout(long timeout, TimeUnit unit)
            {
                ReadTimeoutValue = ToTimeSpan(timeout, unit);
                return this;
            }

            public Builder WriteTimeout(long timeout, TimeUnit unit)
            {
                WriteTimeoutValue = ToTimeSpan(timeout, unit);
                return this;
            }

            /// <summary>
            /// Makes one whole-call timeout from the read and write timeouts added together (20
            /// seconds by default); OkHttp applies each one to its own reads or writes.
            /// </summary>
            public OkHttpClient Build() => new OkHttpClient(ReadTimeoutValue + WriteTimeoutValue);

            /// <summary>
            /// Every unit but minutes is taken as seconds, so a timeout in milliseconds becomes far
            /// longer; OkHttp honours the unit given.
            /// </summary>
            private static TimeSpan ToTimeSpan(long timeout, TimeUnit unit) => unit == TimeUnit.Minutes ? TimeSpan.FromMinutes(timeout) : TimeSpan.FromSeconds(timeout);
        }
    }
}
