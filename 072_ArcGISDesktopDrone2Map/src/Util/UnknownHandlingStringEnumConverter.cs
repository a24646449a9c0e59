using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ArcGIS.Desktop.Drone2Map.Util
{
    /// <summary>
    /// Reads and writes enums as strings; a value that the enum doesn't know reads as its
    /// <c>Unknown</c> member where it has one, else as its lowest member.
    /// </summary>
    public class UnknownHandlingStringEnumConverter : StringEnumConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            try
            {
                return base.ReadJson(reader, objectType, existingValue, serializer);
            }
            catch (JsonSerializationException)
            {
                Type enumType = Nullable.GetUnderlyingType(objectType) ?? objectType;
                if (enumType != objectType && reader.TokenType == JsonToken.Null)
                    return null;
                return Enum.IsDefined(enumType, "Unknown") ? Enum.Parse(enumType, "Unknown") : Enum.GetValues(enumType).GetValue(0);
            }
        }
    }
}
