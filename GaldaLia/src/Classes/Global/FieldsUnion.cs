/*
 * Models a JSON value that may be either an object of string pairs or an array of arbitrary items,
 * and supplies a Json.NET converter that reads and writes it. FieldsUnion has one field per shape,
 * and ReadJson fills exactly one of them according to the first token it meets. WriteJson writes
 * whichever field is non-null, so only one should be set at a time.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;

namespace GaldaLia.Classes.Global
{
    public struct FieldsUnion
    {
        public List<object> AnythingArray;
        public Dictionary<string, string> FieldsList;

        /// <summary>
        /// The implicit conversions let a list or a dictionary be assigned straight to a
        /// FieldsUnion; each one sets only its own field and leaves the other null.
        /// </summary>
        public static implicit operator FieldsUnion(List<object> anythingArray) => new FieldsUnion { AnythingArray = anythingArray };
        public static implicit operator FieldsUnion(Dictionary<string, string> fieldsList) => new FieldsUnion { FieldsList = fieldsList };
    }
}

/// <summary>
/// Declared outside the namespace block, so it sits in the global namespace; Instance is a shared
/// object that holds no state.
/// </summary>
internal class FieldsUnionConverter : JsonConverter
{
    public override bool CanConvert(Type t) => t == typeof(FieldsUnion) || t == typeof(FieldsUnion?);

    public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
    {
        switch (reader.TokenType)
        {
            // Example: {"a":"b"} fills FieldsList with one entry and leaves AnythingArray null,
            // while [1,"x"] fills AnythingArray with two items. Any other token, such as a plain
            // string or a number, falls through to the throw.
            case JsonToken.StartObject:
                {
                    var fieldsList = serializer.Deserialize<Dictionary<string, string>>(reader);
                    return new FieldsUnion { FieldsList = fieldsList };
                }
            case JsonToken.StartArray:
                {
                    var anythingArray = serializer.Deserialize<List<object>>(reader);
                    return new FieldsUnion { AnythingArray = anythingArray };
                }
        }
        throw new Exception("Cannot unmarshal type FieldsUnion");
    }

    public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
    {
        var value = (FieldsUnion)untypedValue;
        // If both fields are set, the array wins. If neither is set, an empty object {} is written
        // rather than null, and the assignment below changes only the local unboxed copy.
        if (value.AnythingArray != null)
        {
            serializer.Serialize(writer, value.AnythingArray);
            return;
        }
        if (value.FieldsList != null)
        {
            serializer.Serialize(writer, value.FieldsList);
            return;
        }
        value.FieldsList = new Dictionary<string, string>();
        serializer.Serialize(writer, value.FieldsList);
    }

    public static readonly FieldsUnionConverter Instance = new FieldsUnionConverter();
}
