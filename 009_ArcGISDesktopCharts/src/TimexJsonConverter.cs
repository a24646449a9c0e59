using System;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ArcGIS.Desktop.Charts
{
  /// <summary>
  /// Writes the chart definition's time values (the bounds of a date axis) as ISO 8601 text,
  /// which the chart's script reads, and reads that text back.
  /// </summary>
  internal class TimexJsonConverter : JsonConverter<DateTime>
  {
    public override DateTime Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
      DateTime.Parse(reader.GetString(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);

    public override void Write(Utf8JsonWriter writer, DateTime value, JsonSerializerOptions options) =>
      writer.WriteStringValue(value.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture));
  }
}
