/*
 * Newtonsoft.Json converters for fields whose JSON value can arrive in more than one shape, such
 * as an object, an array, a boolean, a string or null. Each union struct has one field per
 * accepted shape, and ReadJson chooses which field to fill from reader.TokenType. WriteJson checks
 * the fields in a fixed order and writes the first one that is set. Token types that a converter
 * does not handle throw an exception. Each converter exposes a singleton Instance, and
 * JsonSettings.Settings registers these together with other union converters and an ISO date
 * converter, so deserializing with those settings picks up every union.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using GaldaLia;
using GaldaLia.Classes;
using GaldaLia.Classes.Event;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Posts;
using GaldaLia.Classes.Product;

/// <summary>
/// Reads a string into Text, an object into RecipientClass as a UserDataObject, and null into an
/// empty union.
/// </summary>
internal class RecipientUnionConverter : JsonConverter
{
    /// <summary>
    /// Also matches Nullable&lt;RecipientUnion&gt;, so nullable union properties are routed through
    /// this converter too.
    /// </summary>
    public override bool CanConvert(Type t) => t == typeof(RecipientUnion) || t == typeof(RecipientUnion?);

    public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
    {
        switch (reader.TokenType)
        {
            case JsonToken.String:
                var text = serializer.Deserialize<string>(reader);
                return new RecipientUnion { Text = text };
            case JsonToken.StartObject:
                var recipientClass = serializer.Deserialize<UserDataObject>(reader);
                return new RecipientUnion { RecipientClass = recipientClass };
            case JsonToken.Null:
                return new RecipientUnion();
        }
        // Numbers, arrays and booleans reach this line and abort the whole deserialization.
        throw new Exception("Cannot unmarshal type RecipientUnion");
    }

    public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
    {
        var value = (RecipientUnion)untypedValue;
        // IsNull is checked first, so a union it reports as null is written as JSON null before
        // any field is looked at.
        if (value.IsNull)
        {
            serializer.Serialize(writer, null);
            return;
        }
        // Text takes priority: if both fields were set by hand, only Text is written.
        if (value.Text != null)
        {
            serializer.Serialize(writer, value.Text);
            return;
        }
        if (value.RecipientClass != null)
        {
            serializer.Serialize(writer, value.RecipientClass);
            return;
        }
        throw new Exception("Cannot marshal type RecipientUnion");
    }

    /// <summary>
    /// The converter keeps no state, so this one instance can be shared by every serializer that
    /// uses these settings.
    /// </summary>
    public static readonly RecipientUnionConverter Instance = new RecipientUnionConverter();
}

namespace GaldaLia.Classes.Posts
{
    /// <summary>
    /// Only one field is filled by the converter; the implicit operators let code assign a bool, a
    /// list or a ProductDataObject straight to a ProductUnion.
    /// </summary>
    public struct ProductUnion
    {
        /// <summary>
        /// Nullable so that an unset union can be told apart from a JSON false.
        /// </summary>
        public bool? Bool;
        public List<object> AnythingArray;
        public Product.ProductDataObject ProductClass;

        public static implicit operator ProductUnion(bool Bool) => new ProductUnion { Bool = Bool };
        public static implicit operator ProductUnion(List<object> AnythingArray) => new ProductUnion { AnythingArray = AnythingArray };
        public static implicit operator ProductUnion(Product.ProductDataObject ProductClass) => new ProductUnion { ProductClass = ProductClass };
    }
}

internal class ProductUnionConverter : JsonConverter
{
    public override bool CanConvert(Type t) => t == typeof(ProductUnion) || t == typeof(ProductUnion?);

    public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
    {
        bool boolValue;
        ProductDataObject productClass;
        List<object> listValue;
        switch (reader.TokenType)
        {
            case JsonToken.StartObject:
                productClass = serializer.Deserialize<ProductDataObject>(reader);
                return new ProductUnion { ProductClass = productClass };
            // Array elements are read as untyped objects, so nested JSON objects inside the array
            // come back as Newtonsoft token objects, not as product types.
            case JsonToken.StartArray:
                listValue = serializer.Deserialize<List<object>>(reader);
                return new ProductUnion { AnythingArray = listValue };
            case JsonToken.Boolean:
                boolValue = serializer.Deserialize<bool>(reader);
                return new ProductUnion { Bool = boolValue };
            // A JSON null gives the default struct with all three fields null.
            case JsonToken.Null:
                return new ProductUnion();
        }
        // The message is GlobalMethods.ErrorText followed by a suffix that differs per converter,
        // which identifies the failing union in logs.
        throw new Exception($"{GlobalMethods.ErrorText}07");
    }

    public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
    {
        var value = (ProductUnion)untypedValue;
        // Checked in the order Bool, AnythingArray, ProductClass; a stored false is still non-null
        // and is written as false.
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
        if (value.ProductClass != null)
        {
            serializer.Serialize(writer, value.ProductClass);
            return;
        }

        // When no field is set, for example after reading a JSON null, an empty ProductDataObject
        // is written in place of null. A null read therefore comes back out as an object. The
        // assignment changes only the unboxed local copy, not the caller's value.
        value.ProductClass = new ProductDataObject();
        serializer.Serialize(writer, value.ProductClass);
    }

    public static readonly ProductUnionConverter Instance = new ProductUnionConverter();
}

namespace GaldaLia.Classes.Posts
{
    /// <summary>
    /// Accepts only an object or an array; unlike ProductUnion it has no null or boolean case.
    /// </summary>
    public struct EventUnion
    {
        public List<object> AnythingArray;
        public Event.EventDataObject EventClass;

        public static implicit operator EventUnion(List<object> AnythingArray) => new EventUnion { AnythingArray = AnythingArray };
        public static implicit operator EventUnion(Event.EventDataObject EventClass) => new EventUnion { EventClass = EventClass };
    }
}

internal class EventUnionConverter : JsonConverter
{
    public override bool CanConvert(Type t) => t == typeof(EventUnion) || t == typeof(EventUnion?);

    public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
    {
        // A JSON null or any scalar falls through to the throw, so an EventUnion field cannot be
        // null in the input.
        switch (reader.TokenType)
        {
            case JsonToken.StartObject:
                var EventClass = serializer.Deserialize<EventDataObject>(reader);
                return new EventUnion { EventClass = EventClass };
            case JsonToken.StartArray:
                List<object> listValue = serializer.Deserialize<List<object>>(reader);
                return new EventUnion { AnythingArray = listValue };
        }
        throw new Exception($"{GlobalMethods.ErrorText}08");
    }

    public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
    {
        var value = (EventUnion)untypedValue;
        // Array is checked before EventClass. An empty union throws here rather than writing a
        // placeholder, unlike the product and offer converters.
        if (value.AnythingArray != null)
        {
            serializer.Serialize(writer, value.AnythingArray);
            return;
        }
        if (value.EventClass != null)
        {
            serializer.Serialize(writer, value.EventClass);
            return;
        }
        throw new Exception($"{GlobalMethods.ErrorText}08");
    }

    public static readonly EventUnionConverter Instance = new EventUnionConverter();
}

namespace GaldaLia.Classes.Posts
{
    /// <summary>
    /// Holds either an untyped array or a PurpleFund object, filled by FundUnionConverter.
    /// </summary>
    public struct FundUnion
    {
        public List<object> AnythingArray;
        public PurpleFund PurpleFund;

        public static implicit operator FundUnion(List<object> AnythingArray) => new FundUnion { AnythingArray = AnythingArray };
        public static implicit operator FundUnion(PurpleFund PurpleFund) => new FundUnion { PurpleFund = PurpleFund };
    }
}

internal class FundUnionConverter : JsonConverter
{
    public override bool CanConvert(Type t) => t == typeof(FundUnion) || t == typeof(FundUnion?);

    public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
    {
        // Follows the same object-or-array rule as EventUnionConverter; null and scalar tokens
        // throw with suffix 10.
        switch (reader.TokenType)
        {
            case JsonToken.StartObject:
                var purpleFund = serializer.Deserialize<PurpleFund>(reader);
                return new FundUnion { PurpleFund = purpleFund };
            case JsonToken.StartArray:
                List<object> listValue = serializer.Deserialize<List<object>>(reader);
                return new FundUnion { AnythingArray = listValue };
        }
        throw new Exception($"{GlobalMethods.ErrorText}10");
    }

    public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
    {
        var value = (FundUnion)untypedValue;
        // Array first, then PurpleFund; with neither set, writing throws instead of producing
        // output.
        if (value.AnythingArray != null)
        {
            serializer.Serialize(writer, value.AnythingArray);
            return;
        }
        if (value.PurpleFund != null)
        {
            serializer.Serialize(writer, value.PurpleFund);
            return;
        }
        throw new Exception($"{GlobalMethods.ErrorText}10");
    }

    public static readonly FundUnionConverter Instance = new FundUnionConverter();
}

namespace GaldaLia.Classes.Posts
{
    /// <summary>
    /// Holds either an untyped array or an OfferObject, filled by OfferUnionConverter.
    /// </summary>
    public struct OfferUnion
    {
        public List<object> AnythingArray;
        public OfferObject OfferClass;

        public static implicit operator OfferUnion(List<object> AnythingArray) => new OfferUnion { AnythingArray = AnythingArray };
        public static implicit operator OfferUnion(OfferObject OfferClass) => new OfferUnion { OfferClass = OfferClass };
    }
}

internal class OfferUnionConverter : JsonConverter
{
    public override bool CanConvert(Type t) => t == typeof(OfferUnion) || t == typeof(OfferUnion?);

    public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
    {
        // Object and array are the only accepted tokens, so a JSON null throws with suffix 12.
        switch (reader.TokenType)
        {
            case JsonToken.StartObject:
                var OfferClass = serializer.Deserialize<OfferObject>(reader);
                return new OfferUnion { OfferClass = OfferClass };
            case JsonToken.StartArray:
                List<object> listValue = serializer.Deserialize<List<object>>(reader);
                return new OfferUnion { AnythingArray = listValue };
        }
        throw new Exception($"{GlobalMethods.ErrorText}12");
    }

    public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
    {
        var value = (OfferUnion)untypedValue;
        if (value.AnythingArray != null)
        {
            serializer.Serialize(writer, value.AnythingArray);
            return;
        }
        if (value.OfferClass != null)
        {
            serializer.Serialize(writer, value.OfferClass);
            return;
        }
        // As in ProductUnionConverter, an unset union is written as an empty OfferObject rather
        // than null, and the assignment only touches the local copy.
        value.OfferClass = new OfferObject();
        serializer.Serialize(writer, value.OfferClass);
    }

    public static readonly OfferUnionConverter Instance = new OfferUnionConverter();
}

namespace GaldaLia.Classes.Posts
{
    /// <summary>
    /// Holds either an ArticleDataObject or a boolean, filled by BlogUnionConverter.
    /// </summary>
    public struct BlogUnion
    {
        public Global.ArticleDataObject BlogClass;
        public bool? Bool;

        public static implicit operator BlogUnion(Global.ArticleDataObject BlogClass) => new BlogUnion { BlogClass = BlogClass };
        public static implicit operator BlogUnion(bool Bool) => new BlogUnion { Bool = Bool };
    }
}

internal class BlogUnionConverter : JsonConverter
{
    public override bool CanConvert(Type t) => t == typeof(BlogUnion) || t == typeof(BlogUnion?);

    public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
    {
        // Only an object or a boolean is accepted; an array or null throws with suffix 30.
        switch (reader.TokenType)
        {
            case JsonToken.StartObject:
                var BlogClass = serializer.Deserialize<ArticleDataObject>(reader);
                return new BlogUnion { BlogClass = BlogClass };
            case JsonToken.Boolean:
                var Bool = serializer.Deserialize<bool>(reader);
                return new BlogUnion { Bool = Bool };
        }
        throw new Exception($"{GlobalMethods.ErrorText}30");
    }

    public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
    {
        var value = (BlogUnion)untypedValue;
        // Bool is written before BlogClass is looked at, so a set boolean wins if both are filled.
        if (value.Bool != null)
        {
            serializer.Serialize(writer, value.Bool.Value);
            return;
        }
        if (value.BlogClass != null)
        {
            serializer.Serialize(writer, value.BlogClass);
            return;
        }
        throw new Exception($"{GlobalMethods.ErrorText}30");
    }

    public static readonly BlogUnionConverter Instance = new BlogUnionConverter();
}

/// <summary>
/// Shared serializer settings that bring every union converter together; callers must pass Settings
/// when deserializing, or union fields fall back to default handling and fail on mixed shapes.
/// </summary>
internal static class JsonSettings
{
    /// <summary>
    /// MetadataPropertyHandling.Ignore makes keys such as "$id" or "$type" be read as ordinary
    /// properties. DateParseHandling.None keeps date-like strings as plain text in string
    /// properties. AssumeUniversal makes ISO strings with no zone parse as UTC when they fill
    /// DateTime properties.
    /// </summary>
    public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
    {
        MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
        DateParseHandling = DateParseHandling.None,
        Converters =
        {
            FundUnionConverter.Instance,
            JobInfoUnionJsonConverter.Instance,
            FundDataUnionJsonConverter.Instance,
            EventUnionConverter.Instance,
            ProductUnionConverter.Instance,
            SharedFromUnionJsonConverter.Instance,
            RecipientUnionConverter.Instance,
            SharedInfoUnionJsonConverter.Instance,
            MutualFriendsJsonConverter.Instance,
            OfferUnionConverter.Instance,
            BlogUnionConverter.Instance,
            new IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal},
        },
    };
}
