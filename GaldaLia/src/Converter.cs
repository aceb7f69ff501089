/*
 * Two Newtonsoft.Json converters map a JSON value that can take one of two shapes onto a union
 * struct holding one nullable field per shape. Reading picks the field from the current token
 * type, and writing emits the first non-null field in a fixed order. When both fields are null,
 * writing serializes a freshly constructed object instead of JSON null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Message;

internal class MessageUserUnionConverter : JsonConverter
{
    public static readonly MessageUserUnionConverter Instance = new MessageUserUnionConverter();

    public override bool CanConvert(Type t)
    {
        // Matches both the struct and its nullable form, so nullable properties of this type use
        // the converter too.
        return t == typeof(MessageUserUnion) || t == typeof(MessageUserUnion?);
    }

    public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
    {
        // Only a boolean or an object token is accepted; any other token, including null, falls
        // through to the exception.
        switch (reader.TokenType)
        {
            case JsonToken.Boolean:
            {
                var boolValue = serializer.Deserialize<bool>(reader);
                return new MessageUserUnion { Bool = boolValue };
            }
            case JsonToken.StartObject:
            {
                var objectValue = serializer.Deserialize<UserDataObject>(reader);
                return new MessageUserUnion { UserDataClass = objectValue };
            }
        }

        throw new Exception("");
    }

    public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
    {
        var value = (MessageUserUnion)untypedValue;
        // Bool is checked first, so if both fields are set, only the boolean is written.
        if (value.Bool != null)
        {
            serializer.Serialize(writer, value.Bool.Value);
            return;
        }

        if (value.UserDataClass != null)
        {
            serializer.Serialize(writer, value.UserDataClass);
            return;
        }

        // With neither field set, the output is a default-constructed UserDataObject rather than
        // null.
        value.UserDataClass = new UserDataObject();
        serializer.Serialize(writer, value.UserDataClass);
    }
}

internal class ReplyUnionConverter : JsonConverter
{
    public static readonly ReplyUnionConverter Instance = new ReplyUnionConverter();

    public override bool CanConvert(Type t)
    {
        return t == typeof(ReplyUnion) || t == typeof(ReplyUnion?);
    }

    public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
    {
        switch (reader.TokenType)
        {
            // Array elements are read as untyped objects, and only an array or an object token is
            // accepted.
            case JsonToken.StartArray:
            {
                var arrayValue = serializer.Deserialize<List<object>>(reader);
                return new ReplyUnion { AnythingArray = arrayValue };
            }
            case JsonToken.StartObject:
            {
                var objectValue = serializer.Deserialize<MessageData>(reader);
                return new ReplyUnion { ReplyClass = objectValue };
            }
        }

        throw new Exception("");
    }

    public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
    {
        var value = (ReplyUnion)untypedValue;
        // The array takes precedence over ReplyClass when both are set.
        if (value.AnythingArray != null)
        {
            serializer.Serialize(writer, value.AnythingArray);
            return;
        }

        if (value.ReplyClass != null)
        {
            serializer.Serialize(writer, value.ReplyClass);
            return;
        }

        // Mirrors the fallback above: an empty union is written as a default MessageData.
        value.ReplyClass = new MessageData();
        serializer.Serialize(writer, value.ReplyClass);
    }
}
