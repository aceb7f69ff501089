/*
 * Lets a JSON field that may be a boolean, an array or an object be read into one DetailsUnion
 * value. DetailsUnionConverter picks the member to fill from the current token type when reading,
 * and when writing it emits the first non-null member in the order Bool, array, Details.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using GaldaLia.Classes.Global;

namespace GaldaLia.Classes.Global
{
    /// <summary>
    /// Only one member is meant to be set; each implicit conversion fills exactly one and leaves
    /// the others null.
    /// </summary>
    public struct DetailsUnion
    {
        public bool? Bool;
        public List<object> AnythingArray;
        public Details DetailsClass;

        public static implicit operator DetailsUnion(bool Bool) => new DetailsUnion { Bool = Bool };
        public static implicit operator DetailsUnion(List<object> AnythingArray) => new DetailsUnion { AnythingArray = AnythingArray };
        public static implicit operator DetailsUnion(Details DetailsClass) => new DetailsUnion { DetailsClass = DetailsClass };
    }
}

internal class DetailsUnionConverter : JsonConverter
{
    public override bool CanConvert(Type t) => t == typeof(DetailsUnion) || t == typeof(DetailsUnion?);

    public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
    {
        switch (reader.TokenType)
        {
            // Any token other than a boolean, an array start or an object start, including a JSON
            // null, falls through to the throw below.
            case JsonToken.Boolean:
                var boolValue = serializer.Deserialize<bool>(reader);
                return new DetailsUnion { Bool = boolValue };
            case JsonToken.StartArray:
                var arrayValue = serializer.Deserialize<List<object>>(reader);
                return new DetailsUnion { AnythingArray = arrayValue };
            case JsonToken.StartObject:
                var objectValue = serializer.Deserialize<Details>(reader);
                return new DetailsUnion { DetailsClass = objectValue };
        }
        throw new Exception(ResourceStringDecoder.DecodeString("", 63486));
    }

    public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
    {
        var value = (DetailsUnion)untypedValue;
        if (value.Bool != null)
        {
            serializer.Serialize(writer, value.Bool.Value);
            return;
        }
        if (value.AnythingArray != null)
        {
            serializer.Serialize(writer, value.AnythingArray);
            return;
        }
        if (value.DetailsClass != null)
        {
            serializer.Serialize(writer, value.DetailsClass);
            return;
        }
        // With no member set, as in a default struct, an empty Details object is written instead
        // of null; the assignment changes only the local struct copy, not the caller's value.
        value.DetailsClass = new Details();
        serializer.Serialize(writer, value.DetailsClass);
    }

    /// <summary>
    /// One shared instance serves every call, since the converter keeps no state.
    /// </summary>
    public static readonly DetailsUnionConverter Instance = new DetailsUnionConverter();
}
