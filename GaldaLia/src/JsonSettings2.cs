/*
 * Holds one shared JsonSerializerSettings that registers the UserDataUnion converter and a
 * UTC-assuming ISO date converter, keeps date-like strings as text and treats $-prefixed
 * properties as ordinary ones.
 */
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

internal static class JsonSettings2

{
    public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings

    {

        MetadataPropertyHandling = MetadataPropertyHandling.Ignore,

        DateParseHandling = DateParseHandling.None,

        Converters =

        {

            UserDataUnionConverter.Instance,

            new IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal }

        },
    };
}
