/*
 * Models a notification settings field that arrives either as a plain string or as an object of
 * per-event flags. NotificationSettings holds the twelve e_ flags, each kept as a string.
 * NotificationSettingsUnion carries one of the two shapes, and NotificationSettingsConverter
 * chooses which one to fill from the JSON token and writes back whichever is set.
 */
using Newtonsoft.Json;
using GaldaLia.Classes.Global;

namespace GaldaLia.Classes.Global
{
    public class NotificationSettings
    {
        /// <summary>
        /// Each flag is a string, not a bool, so a check must compare against the text value the
        /// reply sends rather than test it as true or false.
        /// </summary>
        [JsonProperty("e_liked", NullValueHandling = NullValueHandling.Ignore)]
        public string ELiked { get; set; }

        [JsonProperty("e_shared", NullValueHandling = NullValueHandling.Ignore)]
        public string EShared { get; set; }

        [JsonProperty("e_wondered", NullValueHandling = NullValueHandling.Ignore)]
        public string EWondered { get; set; }

        [JsonProperty("e_commented", NullValueHandling = NullValueHandling.Ignore)]
        public string ECommented { get; set; }

        [JsonProperty("e_followed", NullValueHandling = NullValueHandling.Ignore)]
        public string EFollowed { get; set; }

        [JsonProperty("e_accepted", NullValueHandling = NullValueHandling.Ignore)]
        public string EAccepted { get; set; }

        [JsonProperty("e_mentioned", NullValueHandling = NullValueHandling.Ignore)]
        public string EMentioned { get; set; }

        [JsonProperty("e_joined_group", NullValueHandling = NullValueHandling.Ignore)]
        public string EJoinedGroup { get; set; }

        [JsonProperty("e_liked_page", NullValueHandling = NullValueHandling.Ignore)]
        public string ELikedPage { get; set; }

        [JsonProperty("e_visited", NullValueHandling = NullValueHandling.Ignore)]
        public string EVisited { get; set; }

        [JsonProperty("e_profile_wall_post", NullValueHandling = NullValueHandling.Ignore)]
        public string EProfileWallPost { get; set; }

        [JsonProperty("e_memory", NullValueHandling = NullValueHandling.Ignore)]
        public string EMemory { get; set; }
    }

    /// <summary>
    /// At most one member should be set; the implicit conversions from string and from
    /// NotificationSettings each fill only their own field.
    /// </summary>
    public struct NotificationSettingsUnion
    {
        public string String;
        public NotificationSettings NotificationSettingsClass;

        public static implicit operator NotificationSettingsUnion(string String) => new NotificationSettingsUnion { String = String };
        public static implicit operator NotificationSettingsUnion(NotificationSettings NotificationSettingsClass) => new NotificationSettingsUnion { NotificationSettingsClass = NotificationSettingsClass };
    }
}

internal class NotificationSettingsConverter : JsonConverter
{
    public override bool CanConvert(System.Type t) => t == typeof(NotificationSettingsUnion) || t == typeof(NotificationSettingsUnion?);

    public override object ReadJson(JsonReader reader, System.Type t, object existingValue, JsonSerializer serializer)
    {
        switch (reader.TokenType)
        {
            case JsonToken.String:
            // A Date token is accepted as well, because the reader may turn a date-like string
            // into a Date token; it is read back as a string here.
            case JsonToken.Date:
                var stringValue = serializer.Deserialize<string>(reader);
                return new NotificationSettingsUnion { String = stringValue };
            case JsonToken.StartObject:
                var objectValue = serializer.Deserialize<NotificationSettings>(reader);
                return new NotificationSettingsUnion { NotificationSettingsClass = objectValue };
        }
        // Null, numbers, booleans and arrays all end here and fail the whole deserialization.
        throw new System.Exception(ResourceStringDecoder.DecodeString("", 59330));
    }

    public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
    {
        var value = (NotificationSettingsUnion)untypedValue;
        // String wins if both members are set, because it is checked first.
        if (value.String != null)
        {
            serializer.Serialize(writer, value.String);
            return;
        }
        if (value.NotificationSettingsClass != null)
        {
            serializer.Serialize(writer, value.NotificationSettingsClass);
            return;
        }
        // With neither member set, an empty settings object is written rather than null, and since
        // every property ignores nulls it serializes as {}.
        value.NotificationSettingsClass = new NotificationSettings();
        serializer.Serialize(writer, value.NotificationSettingsClass);
    }

    /// <summary>
    /// One shared instance serves every call, since the converter keeps no state between calls.
    /// </summary>
    public static readonly NotificationSettingsConverter Instance = new NotificationSettingsConverter();
}
