/*
 * Models a JSON value that is either an array of arbitrary items or a MessageData object and
 * converts it with Newtonsoft.Json. ReadJson chooses the branch by whether the token opens an
 * object or an array. WriteJson emits the array when it is non-null and otherwise emits the
 * object. SerializerConfig registers the shared Instance.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using GaldaLia.Classes.Message;

namespace GaldaLia.Classes.Message
{
    public struct LastMessageUnion
    {
        public List<object> AnythingArray;
        public MessageData LastMessageClass;

        public static implicit operator LastMessageUnion(List<object> anythingArray) => new LastMessageUnion { AnythingArray = anythingArray };
        public static implicit operator LastMessageUnion(MessageData lastMessageClass) => new LastMessageUnion { LastMessageClass = lastMessageClass };
    }
}

internal class LastMessageUnionConverter : JsonConverter
{
    /// <summary>
    /// Accepting the nullable form lets the converter also serve LastMessageUnion? members.
    /// </summary>
    public override bool CanConvert(Type objectType) => objectType == typeof(LastMessageUnion) || objectType == typeof(LastMessageUnion?);

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        switch (reader.TokenType)
        {
            case JsonToken.StartObject:
                var lastMessageClass = serializer.Deserialize<MessageData>(reader);
                return new LastMessageUnion { LastMessageClass = lastMessageClass };
            case JsonToken.StartArray:
                var anythingArray = serializer.Deserialize<List<object>>(reader);
                return new LastMessageUnion { AnythingArray = anythingArray };
        }

        // Other tokens, such as null, a string or a number, end here.
        throw new Exception(ResourceStringDecoder.DecodeString("", 58584));
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        var union = (LastMessageUnion)value;
        // An input of [] deserializes to an empty list that is not null, so it is written back as
        // [] and never falls through to the object branch.
        if (union.AnythingArray != null)
        {
            serializer.Serialize(writer, union.AnythingArray);
            return;
        }

        if (union.LastMessageClass != null)
        {
            serializer.Serialize(writer, union.LastMessageClass);
            return;
        }

        // Reached only when neither field was set.
        throw new Exception(ResourceStringDecoder.DecodeString("", 59386));
    }

    public static readonly LastMessageUnionConverter Instance = new LastMessageUnionConverter();
}
