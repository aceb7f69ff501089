/*
 * Reads and writes PostDataUnion by JSON token kind: null gives an empty union, a boolean, array
 * or object fills the matching member, and any other token throws. Writing emits the first
 * non-null member in the order Bool, AnythingArray, PostClass. SerializerSettingsHolder bundles
 * the shared converter instance with settings that ignore metadata properties and leave date
 * strings unparsed.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using GaldaLia.Classes.Advertise;
using GaldaLia.Classes.Posts;

internal class PostDataUnionConverter : JsonConverter
{
    public override bool CanConvert(Type t) => t == typeof(PostDataUnion) || t == typeof(PostDataUnion?);

    public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
    {
        switch (reader.TokenType)
        {
            // A JSON null yields a union with all members null, which WriteJson would later write
            // out as an empty post object.
            case JsonToken.Null:
                return new PostDataUnion();
            case JsonToken.Boolean:
                var boolValue = serializer.Deserialize<bool>(reader);
                return new PostDataUnion { Bool = boolValue };
            case JsonToken.StartArray:
                var arrayValue = serializer.Deserialize<List<object>>(reader);
                return new PostDataUnion { AnythingArray = arrayValue };
            case JsonToken.StartObject:
                var objectValue = serializer.Deserialize<PostDataObject>(reader);
                return new PostDataUnion { PostClass = objectValue };
        }
        // Numbers, strings and any other token kinds are rejected for this field.
        throw new Exception("Cannot unmarshal type PostDataUnion");
    }

    public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
    {
        var value = (PostDataUnion)untypedValue;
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

        if (value.PostClass != null)
        {
            serializer.Serialize(writer, value.PostClass);
            return;
        }

        // With no member set, an empty PostDataObject is written instead of null; the assignment
        // only changes the local copy of the struct.
        value.PostClass = new PostDataObject();
        serializer.Serialize(writer, value.PostClass);
    }

    public static readonly PostDataUnionConverter Instance = new PostDataUnionConverter();
}

internal static class SerializerSettingsHolder
{
    /// <summary>
    /// IsoDateTimeConverter treats date strings that carry no offset as UTC.
    /// </summary>
    public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
    {
        MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
        DateParseHandling = DateParseHandling.None,
        Converters =
        {
            PostDataUnionConverter.Instance,
            new IsoDateTimeConverter
            {
                DateTimeStyles = System.Globalization.DateTimeStyles.AssumeUniversal
            }
        }
    };
}
