using System;
using Newtonsoft.Json;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Reads a JSON number as an int, whether it was written as an integer or as a whole floating
  /// point number (1 or 1.0), and writes it back as an integer.
  /// </summary>
  internal sealed class IntConverter : JsonConverter
  {
    public override bool CanConvert(Type objectType)
    {
      return objectType == typeof(int);
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      return Convert.ToInt32(reader.Value, System.Globalization.CultureInfo.InvariantCulture);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      writer.WriteValue((int)value);
    }
  }
}
