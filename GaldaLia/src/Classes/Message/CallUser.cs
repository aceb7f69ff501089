/*
 * Models a JSON value that is either a boolean or a UserDataObject and converts it with
 * Newtonsoft.Json. ReadJson picks the field to fill from the current token type, and WriteJson
 * writes whichever field is set, checking Bool before PartClass. SerializerConfig registers the
 * shared Instance.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Message;

namespace GaldaLia.Classes.Message
{
    public struct PartsUnion
    {
        /// <summary>
        /// Nullable so that an unset boolean is distinct from false, because WriteJson treats null
        /// as an empty branch.
        /// </summary>
        public bool? Bool;
        public UserDataObject PartClass;

        public static implicit operator PartsUnion(bool @bool) => new PartsUnion { Bool = @bool };
        public static implicit operator PartsUnion(UserDataObject partClass) => new PartsUnion { PartClass = partClass };
    }
}

internal class PartsUnionConverter : JsonConverter
{
    /// <summary>
    /// Matching the nullable type as well lets the same converter handle PartsUnion? members.
    /// </summary>
    public override bool CanConvert(Type objectType) => objectType == typeof(PartsUnion) || objectType == typeof(PartsUnion?);

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        switch (reader.TokenType)
        {
            case JsonToken.Boolean:
                var boolValue = serializer.Deserialize<bool>(reader);
                return new PartsUnion { Bool = boolValue };
            case JsonToken.StartObject:
                var partClass = serializer.Deserialize<UserDataObject>(reader);
                return new PartsUnion { PartClass = partClass };
        }

        // Any other token, such as null or a string, reaches this throw.
        throw new Exception(ResourceStringDecoder.DecodeString("", 62453));
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        var union = (PartsUnion)value;
        // Bool wins if both fields are set. For example, false is non-null, so it is written back
        // as false.
        if (union.Bool != null)
        {
            serializer.Serialize(writer, union.Bool.Value);
            return;
        }

        if (union.PartClass != null)
        {
            serializer.Serialize(writer, union.PartClass);
            return;
        }

        throw new Exception(ResourceStringDecoder.DecodeString("", 63726));
    }

    public static readonly PartsUnionConverter Instance = new PartsUnionConverter();
}
