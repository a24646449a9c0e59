using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ArcGIS.Desktop.Core.Authentication;

/// <summary>
/// Converts a string representation of a Boolean to the equivalent C# bool value: https://learn.microsoft.com/en-us/dotnet/standard/serialization/system-text-json/converters-how-to?pivots=dotnet-9-0#a-custom-boolean-converter-example
/// </summary>
internal class JsonConverterStringToBool : JsonConverter<bool>
{
    public override bool Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // Accepts only a string token whose text bool.TryParse takes, such as "True" or "false";
        // the JSON literals true and false fail here.
        if (reader.TokenType == JsonTokenType.String && bool.TryParse(reader.GetString(), out bool result))
        {
            return result;
        }
        throw new JsonException($"Unable to convert \"{reader.GetString()}\" to Boolean.");
    }

    /// <summary>
    /// Writes lowercase text so Read accepts it when reading back.
    /// </summary>
    public override void Write(Utf8JsonWriter writer, bool value, JsonSerializerOptions options)
    {
        // writes out "true" or "false"
        writer.WriteStringValue(value.ToString().ToLower());
    }
}
