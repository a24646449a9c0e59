/*
 * Holds the Newtonsoft.Json settings shared by every FromJson and ToJson here, plus a converter
 * for integers sent as JSON strings. The ToJson extensions write two response types with those
 * same settings.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ArcGIS.Desktop.Internal.Catalog.APIConnections
{
    internal static class Serialize
    {
        internal static string ToJson(this AutodeskHubsListResponse self) => JsonConvert.SerializeObject(self, ForgeJsonConverter.Settings);
        internal static string ToJson(this Bim360ItemMetadataResponse self) => JsonConvert.SerializeObject(self, ForgeJsonConverter.Settings);
    }

    internal static class ForgeJsonConverter
    {
        /// <summary>
        /// Ignore makes $id, $ref and $type ordinary properties; DateParseHandling.None keeps date
        /// text as strings so IsoDateTimeConverter parses it, reading a timestamp without an offset
        /// as UTC.
        /// </summary>
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                new IsoDateTimeConverter() { DateTimeStyles = DateTimeStyles.AssumeUniversal}
            },
        };
    }

    internal class ParseStringConverter : JsonConverter
    {
        public override bool CanConvert(Type t) => t == typeof(long) || t == typeof(long?);

        /// <summary>
        /// A JSON null returns null; any other value is read as a string and parsed, so "404"
        /// becomes 404, while text such as "A" throws and aborts deserialization.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null) return null;
            var value = serializer.Deserialize<string>(reader);
            if (long.TryParse(value, out long l))
            {
                return l;
            }
            throw new Exception("Cannot unmarshal type long");
        }

        /// <summary>
        /// Writes the long back as a JSON string, 404 as "404", keeping the string form that
        /// ReadJson expects.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
        {
            if (untypedValue == null)
            {
                serializer.Serialize(writer, null);
                return;
            }
            var value = (long)untypedValue;
            serializer.Serialize(writer, value.ToString());
            return;
        }

        internal static readonly ParseStringConverter Singleton = new ParseStringConverter();
    }
}
