/*
 * Reads and writes the UserDataUnion struct for Newtonsoft.Json by looking at the current JSON
 * token. A boolean, an object or an array fills the matching member, a null yields a union with
 * every member null, and any other token throws. Writing checks the members in a fixed order and
 * emits the first non-null one, or null if none is set. A single static Instance is registered in
 * JsonSettings2.Settings.
 */
using System;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Pocks;

internal class UserDataUnionConverter : JsonConverter
{
    public override bool CanConvert(Type t)
    {
        return t == typeof(UserDataUnion) || t == typeof(UserDataUnion?);
    }
    public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
    {
        switch (reader.TokenType)
        {
           case JsonToken.Boolean:
                {
                    var result = serializer.Deserialize<bool>(reader);
                    return new UserDataUnion { Bool = result };
                }
            case JsonToken.StartObject:
                {
                    var result = serializer.Deserialize<UserDataObject>(reader);
                    return new UserDataUnion { UserDataClass = result };
                }
            case JsonToken.StartArray:
                {
                    var result = serializer.Deserialize<System.Collections.Generic.List<object>>(reader);
                    return new UserDataUnion { AnythingArray = result };
                }
            case JsonToken.Null:
            {
                var result = new UserDataUnion();
                return result;
            }
        }

        // Strings, numbers and other token types land here, so "user_data": "abc" or "user_data":
        // 0 throws with this message.
        throw new Exception("Cannot unmarshal type UserDataUnion");
    }

    public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
    {
        var value = (UserDataUnion) untypedValue;
        // The order of these checks decides the output: with Bool = false and UserDataClass also
        // set, only false is written, because a false Bool is still non-null.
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
        if (value.UserDataClass != null)
        {
            serializer.Serialize(writer, value.UserDataClass);
            return;
        }
        serializer.Serialize(writer, null);
    }

    public static readonly UserDataUnionConverter Instance = new UserDataUnionConverter();
}
