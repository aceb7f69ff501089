using System.Collections.Generic;
using System.Net.Http;

namespace GaldaLia
{
    /// <summary>
    /// The fields of a form that is sent url-encoded.
    /// </summary>
    public class RequestParams : Dictionary<string, string>
    {
        public void Set(string key, string value) => this[key] = value;

        public static implicit operator HttpContent(RequestParams fields) => new FormUrlEncodedContent(fields);
    }
}
