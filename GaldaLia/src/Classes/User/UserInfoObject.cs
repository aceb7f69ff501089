/*
 * Declares the JSON shapes for user-related API replies: activities, block and follow results,
 * family links, albums and blocked-user lists, all mapped with Newtonsoft.Json attributes. Most
 * members are plain properties whose JSON names differ from their C# names. The one non-trivial
 * path is an activity's "postData" field, which may arrive as either a boolean or an object.
 * PostDataUnion holds either form, and PostDataUnionConverter picks the form from the current
 * token when reading and from the set field when writing. ActivityJsonSettings bundles that
 * converter with date and metadata options for parsing whole payloads.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Posts;

namespace GaldaLia.Classes.User
{
    /// <summary>
    /// One activity-feed entry: the ids of the user, post, reply, comment or follow involved, plus
    /// embedded post and user objects. Every property uses NullValueHandling.Ignore, so null values
    /// are left out when serializing, and a JSON null leaves the property at its default when
    /// deserializing.
    /// </summary>
    public class ActivityDataObject
    {
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string Id { get; set; }

        [JsonProperty("user_id", NullValueHandling = NullValueHandling.Ignore)]
        public string UserId { get; set; }

        [JsonProperty("post_id", NullValueHandling = NullValueHandling.Ignore)]
        public string PostId { get; set; }

        [JsonProperty("reply_id", NullValueHandling = NullValueHandling.Ignore)]
        public string ReplyId { get; set; }

        [JsonProperty("comment_id", NullValueHandling = NullValueHandling.Ignore)]
        public string CommentId { get; set; }

        [JsonProperty("follow_id", NullValueHandling = NullValueHandling.Ignore)]
        public string FollowId { get; set; }

        [JsonProperty("activity_type", NullValueHandling = NullValueHandling.Ignore)]
        public string ActivityType { get; set; }

        /// <summary>
        /// Kept as raw text. With DateParseHandling.None in ActivityJsonSettings, the reader passes
        /// date-like strings through as strings instead of turning them into DateTime first.
        /// </summary>
        [JsonProperty("time", NullValueHandling = NullValueHandling.Ignore)]
        public string Time { get; set; }

        /// <summary>
        /// The converter is bound on the property itself, so it also runs under serializer settings
        /// that do not list it.
        /// </summary>
        [JsonProperty("postData", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(PostDataUnionConverter))]
        public PostDataUnion? PostData { get; set; }

        [JsonProperty("activator", NullValueHandling = NullValueHandling.Ignore)]
        public UserDataObject Activator { get; set; }

        [JsonProperty("follow_data", NullValueHandling = NullValueHandling.Ignore)]
        public UserDataObject FollowData { get; set; }

        [JsonProperty("activity_text", NullValueHandling = NullValueHandling.Ignore)]
        public string ActivityText { get; set; }

        /// <summary>
        /// Holds a value that is either a boolean or a post object. The converter and the implicit
        /// operators each set at most one field, and a default instance has neither. For example,
        /// PostDataUnion u = true gives Bool true and PostDataClass null, so IsNull is false.
        /// </summary>
        public struct PostDataUnion
        {
            public bool? Bool;
            public PostDataObject PostDataClass;

            public static implicit operator PostDataUnion(bool @bool)
            {
                return new PostDataUnion { Bool = @bool };
            }
            public static implicit operator PostDataUnion(PostDataObject postDataClass)
            {
                return new PostDataUnion { PostDataClass = postDataClass };
            }

            /// <summary>
            /// True for the default value, which is also what ReadJson returns for a JSON null;
            /// WriteJson writes such a value back as null.
            /// </summary>
            public bool IsNull => Bool == null && PostDataClass == null;
        }

        /// <summary>
        /// Shared settings for parsing activity payloads. Metadata properties such as $id or $type
        /// are read as ordinary data, date-like strings stay strings, and ISO dates without an
        /// offset that pass through IsoDateTimeConverter are taken as UTC.
        /// </summary>
        internal static class ActivityJsonSettings
        {
            public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
            {
                MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
                DateParseHandling = DateParseHandling.None,
                Converters =
                {
                    MutualFriendsJsonConverter.Instance,
                    PostDataUnionConverter.Instance,
                    new IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal }
                },
            };
        }

        internal class PostDataUnionConverter : JsonConverter
        {
            public override bool CanConvert(Type t)
            {
                // Accepts both the struct and its nullable form, because the property is declared
                // as PostDataUnion?.
                return t == typeof(PostDataUnion) || t == typeof(PostDataUnion?);
            }

            public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
            {
                // The token kind decides the form. true or false becomes Bool, and an opening
                // brace becomes a PostDataObject read with the same serializer, so that type's own
                // attributes and converters apply.
                switch (reader.TokenType)
                {
                    case JsonToken.Boolean:
                        var boolValue = serializer.Deserialize<bool>(reader);
                        return new PostDataUnion { Bool = boolValue };
                    case JsonToken.StartObject:
                        var objectValue = serializer.Deserialize<PostDataObject>(reader);
                        return new PostDataUnion { PostDataClass = objectValue };
                }
                // A JSON null yields the empty union; any other token, such as a number, a string
                // or an array, throws.
                if (reader.TokenType == JsonToken.Null) return new PostDataUnion { };
                throw new Exception("Cannot unmarshal type Post");
            }

            public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
            {
                var value = (PostDataUnion)untypedValue;
                // Checked first, so an empty union is written as null.
                if (value.IsNull)
                {
                    serializer.Serialize(writer, null);
                    return;
                }
                // Bool is tested before PostDataClass, so a union with both fields set is written
                // as the boolean.
                if (value.Bool != null)
                {
                    serializer.Serialize(writer, value.Bool.Value);
                    return;
                }
                if (value.PostDataClass != null)
                {
                    serializer.Serialize(writer, value.PostDataClass);
                    return;
                }
                throw new Exception("Cannot marshal type Post");
            }

            /// <summary>
            /// The converter has no state, so one shared instance serves ActivityJsonSettings and
            /// any other caller.
            /// </summary>
            public static readonly PostDataUnionConverter Instance = new PostDataUnionConverter();
        }
    }

    /// <summary>
    /// Reply to a block request: the numeric api_status and the block_status text.
    /// </summary>
    public class BlockUserObject
    {
        /// <summary>
        /// A missing or null api_status leaves this int at 0, because the property is only set when
        /// a non-null value is present.
        /// </summary>
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }

        [JsonProperty("block_status", NullValueHandling = NullValueHandling.Ignore)]
        public string BlockStatus { get; set; }

        /// <summary>
        /// The status as the requests also name it.
        /// </summary>
        [JsonIgnore]
        public int Code => Status;
    }

    /// <summary>
    /// Family link between users. Flags such as active and requesting arrive as strings, not
    /// booleans, and user_data embeds a UserDataObject.
    /// </summary>
    public class FamilyObject
    {

        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string Id { get; set; }

        [JsonProperty("member_id", NullValueHandling = NullValueHandling.Ignore)]
        public string MemberId { get; set; }

        [JsonProperty("member", NullValueHandling = NullValueHandling.Ignore)]
        public string Member { get; set; }

        [JsonProperty("active", NullValueHandling = NullValueHandling.Ignore)]
        public string Active { get; set; }

        [JsonProperty("user_id", NullValueHandling = NullValueHandling.Ignore)]
        public string UserId { get; set; }

        [JsonProperty("requesting", NullValueHandling = NullValueHandling.Ignore)]
        public string Requesting { get; set; }

        [JsonProperty("user_data", NullValueHandling = NullValueHandling.Ignore)]
        public UserDataObject UserData { get; set; }

        [JsonProperty("type", NullValueHandling = NullValueHandling.Ignore)]
        public string Type { get; set; }
    }

 

    /// <summary>
    /// Reply to a follow request, shaped like BlockUserObject with follow_status in place of
    /// block_status.
    /// </summary>
    public class FollowUserObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }

        [JsonProperty("follow_status", NullValueHandling = NullValueHandling.Ignore)]
        public string FollowStatus { get; set; }

        /// <summary>
        /// The status as the requests also name it.
        /// </summary>
        [JsonIgnore]
        public int Code => Status;
    }

  
   
    public class GetAlbumsObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }

        /// <summary>
        /// Albums arrive under "data" as PostDataObject entries, not as a dedicated album type.
        /// </summary>
        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public List<PostDataObject> Albums { get; set; }
    }

    public class GetBlockedUsersObject
    {
        [JsonProperty("api_status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }

        [JsonProperty("blocked_users", NullValueHandling = NullValueHandling.Ignore)]
        public List<UserDataObject> BlockedUsers { get; set; }
    }
}
