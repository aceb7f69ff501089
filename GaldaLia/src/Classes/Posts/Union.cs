/*
 * Models JSON fields whose value can arrive in more than one shape: an object or an array, a
 * boolean or an object, or a string or a list of numbers. Each struct has one slot per shape, and
 * its implicit conversions fill exactly one of them. A matching JsonConverter looks at the
 * reader's current token to pick the slot when reading, and writes back whichever slot is set,
 * checked in a fixed order. Each converter has a shared Instance and is used only where it is
 * registered with a serializer or attribute.
 */
using System;
using System.Collections.Generic;
using GaldaLia.Classes.Funding;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Jobs;
using GaldaLia.Classes.Posts;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
// ReSharper disable All

namespace GaldaLia.Classes.Posts
{
    /// <summary>
    /// A default JobInfoUnion has both slots null, and JobInfoUnionJsonConverter throws when asked
    /// to write that value.
    /// </summary>
    public struct JobInfoUnion
    {
        public List<Object> AnythingArray;
        public JobInfoObject JobInfoClass;

        /// <summary>
        /// The implicit conversions let a List&lt;Object&gt; or a JobInfoObject be assigned
        /// straight to a JobInfoUnion, filling only the matching slot.
        /// </summary>
        public static implicit operator JobInfoUnion(List<Object> anythingArray) => new JobInfoUnion { AnythingArray = anythingArray };
        public static implicit operator JobInfoUnion(JobInfoObject jobInfoClass) => new JobInfoUnion { JobInfoClass = jobInfoClass };
    }

    public struct FundDataUnion
    {
        public List<Object> AnythingArray;
        public FundingDataObject FundDataClass;

        public static implicit operator FundDataUnion(List<Object> anythingArray) => new FundDataUnion { AnythingArray = anythingArray };
        public static implicit operator FundDataUnion(FundingDataObject fundDataClass) => new FundDataUnion { FundDataClass = fundDataClass };
    }

    /// <summary>
    /// Bool is nullable so that an unset slot can be told apart from false; the default value,
    /// which a JSON null is read into, has both slots null.
    /// </summary>
    public struct SharedInfoUnion
    {
        public bool? Bool;
        public PostDataObject SharedInfoClass;

        public static implicit operator SharedInfoUnion(bool Bool) => new SharedInfoUnion { Bool = Bool };
        public static implicit operator SharedInfoUnion(PostDataObject sharedInfoClass) => new SharedInfoUnion { SharedInfoClass = sharedInfoClass };

        /// <summary>
        /// IsNull is true only when neither slot is set, and the converter writes that case as JSON
        /// null instead of throwing.
        /// </summary>
        public bool IsNull => Bool == null && SharedInfoClass == null;
    }

    /// <summary>
    /// SharedFromUnion has no IsNull, and its converter has no null case, so a JSON null for this
    /// type reaches the default branch and throws.
    /// </summary>
    public struct SharedFromUnion
    {
        public bool? Bool;
        public UserDataObject SharedFromClass;

        public static implicit operator SharedFromUnion(bool Bool) => new SharedFromUnion { Bool = Bool };
        public static implicit operator SharedFromUnion(UserDataObject sharedFromClass) => new SharedFromUnion { SharedFromClass = sharedFromClass };
    }

    /// <summary>
    /// Holds either plain text or a user object; IsNull is true when neither is set, as in the
    /// default struct.
    /// </summary>
    public struct RecipientUnion
    {
        public string Text;
        public UserDataObject RecipientClass;

        public static implicit operator RecipientUnion(string text) => new RecipientUnion { Text = text };
        public static implicit operator RecipientUnion(UserDataObject sharedFromClass) => new RecipientUnion { RecipientClass = sharedFromClass };

        public bool IsNull => Text == null && RecipientClass == null;
    }

    /// <summary>
    /// The String slot holds a single string value, and StringArray holds a List&lt;long&gt;.
    /// </summary>
    public struct MutualFriendsData
    {
        public string String;
        public List<long> StringArray;

        public static implicit operator MutualFriendsData(string String) => new MutualFriendsData { String = String };
        public static implicit operator MutualFriendsData(List<long> StringArray) => new MutualFriendsData { StringArray = StringArray };
    }
}

internal class SharedFromUnionJsonConverter : JsonConverter
{
    /// <summary>
    /// Accepting the nullable type too lets the converter serve SharedFromUnion? properties as well
    /// as plain ones.
    /// </summary>
    public override bool CanConvert(Type t) => t == typeof(GaldaLia.Classes.Posts.SharedFromUnion) || t == typeof(GaldaLia.Classes.Posts.SharedFromUnion?);

    public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
    {
        // A boolean token fills Bool and an object start is read as a UserDataObject. Any other
        // token, including null, throws.
        switch (reader.TokenType)
        {
            case JsonToken.Boolean:
                var sharedPostBoolean = serializer.Deserialize<bool>(reader);
                return new GaldaLia.Classes.Posts.SharedFromUnion { Bool = sharedPostBoolean };
            
            case JsonToken.StartObject:
                var sharedPostObject = serializer.Deserialize<UserDataObject>(reader);
                return new GaldaLia.Classes.Posts.SharedFromUnion { SharedFromClass = sharedPostObject };
            
            default: throw new Exception("Cannot unmarshal type SharedFromUnion");
        }
    }

    public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
    {
        var value = (SharedFromUnion)untypedValue;
        // Bool is checked before SharedFromClass, so a union made from false writes false. A value
        // with neither slot set throws.
        if (value.Bool != null)
        {
            serializer.Serialize(writer, value.Bool.Value);
            return;
        }
        if (value.SharedFromClass != null)
        {
            serializer.Serialize(writer, value.SharedFromClass);
            return;
        }
        throw new Exception("Cannot marshal type SharedFrom");
    }

    /// <summary>
    /// The converter keeps no state, so this one instance can be shared by every serializer that
    /// registers it.
    /// </summary>
    public static readonly SharedFromUnionJsonConverter Instance = new SharedFromUnionJsonConverter();
}

internal class SharedInfoUnionJsonConverter : JsonConverter
{
    public override bool CanConvert(Type t) => t == typeof(GaldaLia.Classes.Posts.SharedInfoUnion) || t == typeof(GaldaLia.Classes.Posts.SharedInfoUnion?);

    public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
    {
        // Unlike SharedFromUnionJsonConverter, a null token is accepted here and becomes the
        // default union, so a null round-trips as null.
        switch (reader.TokenType)
        {
            case JsonToken.Boolean:
                var sharedInfoBoolean = serializer.Deserialize<bool>(reader);
                return new GaldaLia.Classes.Posts.SharedInfoUnion { Bool = sharedInfoBoolean };
            case JsonToken.StartObject:
                var sharedInfoObject = serializer.Deserialize<PostDataObject>(reader);
                return new GaldaLia.Classes.Posts.SharedInfoUnion { SharedInfoClass = sharedInfoObject };
            case JsonToken.Null: return new GaldaLia.Classes.Posts.SharedInfoUnion();
        }
        throw new Exception("Cannot unmarshal type SharedInfoUnion");
    }

    public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
    {
        var value = (SharedInfoUnion)untypedValue;
        // The IsNull check comes first so a default value is written as JSON null instead of
        // reaching the throw at the end.
        if (value.IsNull)
        {
            serializer.Serialize(writer, null);
            return;
        }
        if (value.Bool != null)
        {
            serializer.Serialize(writer, value.Bool.Value);
            return;
        }
        if (value.SharedInfoClass != null)
        {
            serializer.Serialize(writer, value.SharedInfoClass);
            return;
        }
        throw new Exception("Cannot marshal type SharedInfo");
    }

    public static readonly SharedInfoUnionJsonConverter Instance = new SharedInfoUnionJsonConverter();
}

internal class MutualFriendsJsonConverter : JsonConverter
{
    public override bool CanConvert(Type t) => t == typeof(GaldaLia.Classes.Posts.MutualFriendsData) || t == typeof(GaldaLia.Classes.Posts.MutualFriendsData?);

    public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
    {
        switch (reader.TokenType)
        {
            // The Date token shares the String branch by fall-through, so a string value the
            // reader turned into a date still ends up in String as text.
            case JsonToken.String: 
                case JsonToken.Date: var stringValue = serializer.Deserialize<string>(reader);
                return new GaldaLia.Classes.Posts.MutualFriendsData { String = stringValue };
           
            case JsonToken.StartArray:
                // An array start is read as List<long>, so each element must convert to a long,
                // such as 12 or "12". An element that cannot convert makes deserialization throw.
                var stringArray = serializer.Deserialize<List<long>>(reader);
                return new GaldaLia.Classes.Posts.MutualFriendsData { StringArray = stringArray };
        }
        throw new Exception("Cannot unmarshal type MutualFriendsData");
    }

    public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
    {
        var value = (MutualFriendsData)untypedValue;
        // String is checked before StringArray, and a value with neither set throws.
        if (value.String != null)
        {
            serializer.Serialize(writer, value.String);
            return;
        }
        if (value.StringArray != null)
        {
            serializer.Serialize(writer, value.StringArray);
            return;
        }
        throw new Exception("Cannot marshal type MutualFriendsData");
    }

    public static readonly MutualFriendsJsonConverter Instance = new MutualFriendsJsonConverter();
}

internal class FundDataUnionJsonConverter : JsonConverter
{
    public override bool CanConvert(Type t) => t == typeof(GaldaLia.Classes.Posts.FundDataUnion) || t == typeof(GaldaLia.Classes.Posts.FundDataUnion?);

    public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
    {
        // An object start is read as a FundingDataObject and an array start as a List<object>. Any
        // other token, including null, throws.
        switch (reader.TokenType)
        {
            case JsonToken.StartObject:
                var fundDataClass = serializer.Deserialize<FundingDataObject>(reader);
                return new GaldaLia.Classes.Posts.FundDataUnion { FundDataClass = fundDataClass };
            
            case JsonToken.StartArray:
                var anythingArray = serializer.Deserialize<List<object>>(reader);
                return new GaldaLia.Classes.Posts.FundDataUnion { AnythingArray = anythingArray };
            
            default:
                throw new Exception("Cannot unmarshal type FundDataUnion");
        }
    }

    public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
    {
        var value = (FundDataUnion)untypedValue;
        // Writing checks AnythingArray before FundDataClass; the order matters only if both slots
        // were set by hand.
        if (value.AnythingArray != null)
        {
            serializer.Serialize(writer, value.AnythingArray);
            return;
        }
        if (value.FundDataClass != null)
        {
            serializer.Serialize(writer, value.FundDataClass);
            return;
        }
        throw new Exception("Cannot marshal type FundData");
    }

    public static readonly FundDataUnionJsonConverter Instance = new FundDataUnionJsonConverter();
}

internal class JobInfoUnionJsonConverter : JsonConverter
{
    public override bool CanConvert(Type t) => t == typeof(GaldaLia.Classes.Posts.JobInfoUnion) || t == typeof(GaldaLia.Classes.Posts.JobInfoUnion?);

    public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
    {
        // Same two-way choice as FundDataUnion: an object becomes JobInfoObject, an array becomes
        // List<object>, and every other token throws.
        switch (reader.TokenType)
        {
            case JsonToken.StartObject:
                var jobInfoClass = serializer.Deserialize<JobInfoObject>(reader);
                return new GaldaLia.Classes.Posts.JobInfoUnion { JobInfoClass = jobInfoClass };
           
            case JsonToken.StartArray:
                var anythingArray = serializer.Deserialize<List<object>>(reader);
                return new GaldaLia.Classes.Posts.JobInfoUnion { AnythingArray = anythingArray };
            // The exception text names JobInfoObjectConverter rather than the struct, so searching
            // logs for JobInfoUnion will not find it.
            default: throw new Exception("Cannot unmarshal type JobInfoObjectConverter");
        }
    }

    public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
    {
        var value = (JobInfoUnion)untypedValue;
        // The array slot is written first, then the object slot; a default union with neither set
        // throws below.
        if (value.AnythingArray != null)
        {
            serializer.Serialize(writer, value.AnythingArray);
            return;
        }
        if (value.JobInfoClass != null)
        {
            serializer.Serialize(writer, value.JobInfoClass);
            return;
        }
        throw new Exception("Cannot marshal type JobInfoObjectConverter");
    }

    /// <summary>
    /// Stateless shared instance, as with the other converters in this namespace.
    /// </summary>
    public static readonly JobInfoUnionJsonConverter Instance = new JobInfoUnionJsonConverter();
}
