using Newtonsoft.Json;
using System;

namespace ArcGIS.Desktop.Internal.Bathymetry.Controls
{
  internal class DateFilterJsonConverter : JsonConverter
  {
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      // Anything other than this view model writes nothing at all, not even a property name.
      if (!(value is DateRangeMetadataFilterVM filterVM))
        return;

      //The spec is that if all values are null, full field is missing from the output,
      //and only if one is null then put it in with a null value.
      if (!filterVM.TimeFrom.HasValue && !filterVM.TimeTo.HasValue)
        return;

      // The converter writes the property name itself, so returning early above leaves the field
      // out entirely rather than writing an empty value.
      writer.WritePropertyName(filterVM._fieldName);
      writer.WriteStartObject();
      writer.WritePropertyName("type");
      writer.WriteValue("date");
      writer.WritePropertyName("startDate");
      // A null bound is written as an explicit JSON null, so the key stays present when only one
      // bound is set.
      writer.WriteValue(filterVM.TimeFrom);
      writer.WritePropertyName("endDate");
      writer.WriteValue(filterVM.TimeTo);
      writer.WriteEndObject();
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      throw new NotImplementedException("This converter should be write only");
    }

    /// <summary>
    /// With CanRead false, Newtonsoft.Json never calls ReadJson and deserializes these types by its
    /// default rules.
    /// </summary>
    public override bool CanRead => false;

    public override bool CanConvert(Type objectType)
    {
      // An exact type match, so types derived from this view model are not picked up by this
      // converter.
      return objectType == typeof(DateRangeMetadataFilterVM);
    }
  }

  internal class DateOnlyFilterJsonConverter : JsonConverter
  {
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      if (!(value is DateOnlyRangeMetadataFilterVM filterVM))
        return;

      //The spec is that if all values are null, full field is missing from the output,
      //and only if one is null then put it in with a null value.
      if (!filterVM.DateFrom.HasValue && !filterVM.DateTo.HasValue)
        return;

      writer.WritePropertyName(filterVM._fieldName);
      writer.WriteStartObject();
      writer.WritePropertyName("type");
      writer.WriteValue("dateOnly");
      writer.WritePropertyName("startDate");
      writer.WriteValue(filterVM.DateFrom);
      writer.WritePropertyName("endDate");
      writer.WriteValue(filterVM.DateTo);
      writer.WriteEndObject();
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      throw new NotImplementedException("This converter should be write only");
    }

    public override bool CanRead => false;

    public override bool CanConvert(Type objectType)
    {
      return objectType == typeof(DateOnlyRangeMetadataFilterVM);
    }
  }

  internal class TimeOnlyFilterJsonConverter : JsonConverter
  {
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      if (!(value is TimeOnlyRangeMetadataFilterVM filterVM))
        return;

      //The spec is that if all values are null, full field is missing from the output,
      //and only if one is null then put it in with a null value.
      if (!filterVM.TimeFrom.HasValue && !filterVM.TimeTo.HasValue)
        return;

      writer.WritePropertyName(filterVM._fieldName);
      writer.WriteStartObject();
      writer.WritePropertyName("type");
      writer.WriteValue("timeOnly");

      // Only the time of day is sent and the date part is dropped, e.g. any DateTime at 14:30
      // becomes the TimeSpan 14:30:00.
      writer.WritePropertyName("startTime");
      if (filterVM.TimeFrom.HasValue)
        writer.WriteValue(filterVM.TimeFrom.Value.TimeOfDay);
      else
        writer.WriteValue((DateTime?)null);

      writer.WritePropertyName("endTime");
      if (filterVM.TimeTo.HasValue)
        writer.WriteValue(filterVM.TimeTo.Value.TimeOfDay);
      else
        writer.WriteValue((DateTime?)null);

      writer.WriteEndObject();
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      throw new NotImplementedException("This converter should be write only");
    }

    public override bool CanRead => false;

    public override bool CanConvert(Type objectType)
    {
      return objectType == typeof(TimeOnlyRangeMetadataFilterVM);
    }
  }
}
