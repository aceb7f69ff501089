// Stand-in for the social network's API server: it rebuilds no social network; it records every
// request and answers each path with the JSON the caller gave it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Stubs
{
    public class ApiServer : IDisposable
    {
        private static readonly Regex DispositionParameter = new Regex(
            "(?:^|;)\\s*(name|filename)\\s*=\\s*(?:\"([^\"]*)\"|([^;]*))", RegexOptions.IgnoreCase);

        private readonly object gate = new object();
        private readonly Dictionary<string, (string Json, int Status)> answers = new Dictionary<string, (string Json, int Status)>();
        private readonly List<RecordedRequest> requests = new List<RecordedRequest>();
        private readonly HttpListener listener;

        public ApiServer()
        {
            for (int attempt = 1; listener == null; attempt++)
            {
                int port = FindFreePort();
                HttpListener candidate = new HttpListener();
                candidate.Prefixes.Add("http://127.0.0.1:" + port + "/");
                try
                {
                    candidate.Start();
                    listener = candidate;
                    Address = "http://127.0.0.1:" + port + "/";
                }
                catch (HttpListenerException) when (attempt < 5)
                {
                    candidate.Close();
                }
            }
            Task.Run(ListenAsync);
        }

        // E.g. "http://127.0.0.1:54321/".
        public string Address { get; }

        public IReadOnlyList<RecordedRequest> Requests
        {
            get
            {
                lock (gate)
                {
                    return requests.ToArray();
                }
            }
        }

        public RecordedRequest Last
        {
            get
            {
                lock (gate)
                {
                    return requests.Count == 0 ? null : requests[requests.Count - 1];
                }
            }
        }

        // From now on, a request to this path (e.g. "/api/get-site-settings") gets this JSON and status.
        public void Answer(string path, string json, int status = 200)
        {
            lock (gate)
            {
                answers[path] = (json, status);
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        private static int FindFreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private async Task ListenAsync()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return; // the listener was stopped
                }
                _ = Task.Run(() => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            try
            {
                RecordedRequest recorded = Record(context.Request);
                (string Json, int Status) answer;
                lock (gate)
                {
                    requests.Add(recorded);
                    if (!answers.TryGetValue(recorded.Path, out answer))
                    {
                        answer = ("{}", 404);
                    }
                }
                byte[] body = Encoding.UTF8.GetBytes(answer.Json);
                context.Response.StatusCode = answer.Status;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
            catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException)
            {
                // The client went away, or the server was disposed meanwhile.
            }
        }

        private static RecordedRequest Record(HttpListenerRequest request)
        {
            MemoryStream body = new MemoryStream();
            request.InputStream.CopyTo(body);
            RecordedRequest recorded = new RecordedRequest
            {
                Method = request.HttpMethod,
                Path = Uri.UnescapeDataString(request.Url.AbsolutePath),
            };
            ParseUrlEncoded(request.Url.Query.TrimStart('?'), recorded.Query);
            string contentType = request.ContentType ?? "";
            if (contentType.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
            {
                ParseUrlEncoded(Encoding.UTF8.GetString(body.ToArray()), recorded.Form);
            }
            else if (contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
            {
                Match boundary = Regex.Match(contentType, "boundary=\"?([^\";]+)", RegexOptions.IgnoreCase);
                if (boundary.Success)
                {
                    ParseMultipart(body.ToArray(), boundary.Groups[1].Value.Trim(), recorded);
                }
            }
            return recorded;
        }

        private static void ParseUrlEncoded(string text, Dictionary<string, string> into)
        {
            foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = pair.IndexOf('=');
                string name = equals < 0 ? pair : pair.Substring(0, equals);
                string value = equals < 0 ? "" : pair.Substring(equals + 1);
                into[WebUtility.UrlDecode(name)] = WebUtility.UrlDecode(value);
            }
        }

        // Parts are "--boundary CRLF headers CRLF CRLF content CRLF", closed by "--boundary--".
        private static void ParseMultipart(byte[] body, string boundary, RecordedRequest into)
        {
            byte[] delimiter = Encoding.ASCII.GetBytes("--" + boundary);
            byte[] nextDelimiter = Encoding.ASCII.GetBytes("\r\n--" + boundary);
            byte[] blankLine = Encoding.ASCII.GetBytes("\r\n\r\n");
            int position = IndexOf(body, delimiter, 0);
            while (position >= 0)
            {
                position += delimiter.Length;
                if (body.AsSpan(position).StartsWith("--"u8))
                {
                    return; // the closing delimiter
                }
                int headersEnd = IndexOf(body, blankLine, position);
                int contentEnd = headersEnd < 0 ? -1 : IndexOf(body, nextDelimiter, headersEnd + blankLine.Length);
                if (contentEnd < 0)
                {
                    return; // a torn body
                }
                int headersStart = Math.Min(position + 2, headersEnd);
                string headers = Encoding.UTF8.GetString(body, headersStart, headersEnd - headersStart);
                int contentStart = headersEnd + blankLine.Length;
                byte[] content = body.AsSpan(contentStart, contentEnd - contentStart).ToArray();
                AddPart(headers, content, into);
                position = contentEnd + 2;
            }
        }

        private static int IndexOf(byte[] data, byte[] needle, int from)
        {
            int found = data.AsSpan(from).IndexOf(needle);
            return found < 0 ? -1 : from + found;
        }

        private static void AddPart(string headers, byte[] content, RecordedRequest into)
        {
            string name = null;
            string fileName = null;
            foreach (Match match in DispositionParameter.Matches(HeaderValue(headers, "Content-Disposition") ?? ""))
            {
                string value = match.Groups[2].Success ? match.Groups[2].Value : match.Groups[3].Value.Trim();
                if (match.Groups[1].Value.Equals("name", StringComparison.OrdinalIgnoreCase))
                {
                    name = value;
                }
                else
                {
                    fileName = value;
                }
            }
            if (fileName != null)
            {
                string contentType = HeaderValue(headers, "Content-Type");
                into.Files.Add(new UploadedFile { Field = name, FileName = fileName, ContentType = contentType, Content = content });
            }
            else if (name != null)
            {
                into.Form[name] = Encoding.UTF8.GetString(content);
            }
        }

        private static string HeaderValue(string headers, string header)
        {
            Match match = Regex.Match(headers, "^" + header + ":([^\r\n]*)", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            return match.Success ? match.Groups[1].Value.Trim() : null;
        }
    }
}
