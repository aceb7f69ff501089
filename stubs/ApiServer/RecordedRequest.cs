// Stand-in for the social network's API server: what it recorded of one request.
using System.Collections.Generic;

namespace Stubs
{
    public class RecordedRequest
    {
        public string Method { get; internal set; }

        // URL path without the query string, unescaped, e.g. "/api/get-site-settings".
        public string Path { get; internal set; }

        // Query parameters, url-decoded; for a repeated name the last value wins.
        public Dictionary<string, string> Query { get; } = new Dictionary<string, string>();

        // Fields of a url-encoded body, or the non-file parts of a multipart body.
        public Dictionary<string, string> Form { get; } = new Dictionary<string, string>();

        // File parts of a multipart body, in the order they came.
        public List<UploadedFile> Files { get; } = new List<UploadedFile>();
    }

    public class UploadedFile
    {
        public string Field { get; internal set; }

        public string FileName { get; internal set; }

        public string ContentType { get; internal set; }

        public byte[] Content { get; internal set; }
    }
}
