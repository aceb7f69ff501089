/*
 * Holds one JsonSerializerSettings instance that registers the union converters and a date
 * converter with Newtonsoft.Json.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Globalization;
using GaldaLia.Classes.Message;

internal static class SerializerConfig
{
    /// <summary>
    /// DateParseHandling.None leaves date-like strings as strings, while the IsoDateTimeConverter
    /// reads DateTime targets and treats values without an offset as UTC.
    /// </summary>
    public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
    {
        MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
        DateParseHandling = DateParseHandling.None,
        Converters =
        {
            PartsUnionConverter.Instance,
            LastMessageUnionConverter.Instance,
            NotificationSettingsConverter.Instance,
            DetailsUnionConverter.Instance,
            CallUserObject.CallUserUnionConverter.Singleton,
            new IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal },
        },
    };
}
