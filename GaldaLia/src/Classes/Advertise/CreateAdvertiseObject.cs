/*
 * Models a create-advertise reply whose data field can arrive as a boolean, an array or a post
 * object; PostDataUnionConverter chooses which member of PostDataUnion to fill from the JSON token
 * type.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Posts;

namespace GaldaLia.Classes.Advertise
{
    public class CreateAdvertiseObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public long? Status { get; set; }

        [JsonProperty(PropertyName = "data", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(PostDataUnionConverter))]
        public PostDataUnion? Data { get; set; }
    }

    /// <summary>
    /// Each implicit conversion sets only its own field and leaves the other two null, so callers
    /// test which one is non-null.
    /// </summary>
    public struct PostDataUnion
    {
        public bool? Bool;
        public List<object> AnythingArray;
        public PostDataObject PostClass;

        public static implicit operator PostDataUnion(bool @bool) => new PostDataUnion { Bool = @bool };
        public static implicit operator PostDataUnion(List<object> anythingArray) => new PostDataUnion { AnythingArray = anythingArray };
        public static implicit operator PostDataUnion(PostDataObject postClass) => new PostDataUnion { PostClass = postClass };

    }
}
