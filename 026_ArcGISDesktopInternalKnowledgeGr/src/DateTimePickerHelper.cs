using System;
using System.Globalization;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The date and UTC offset that a date-time picker shows for a value of a date-like field:
  /// Date, DateOnly, TimeOnly or TimestampOffset. Values typed or read as text, DateTime or
  /// DateTimeOffset are split into the picker's date and offset parts.
  /// </summary>
  public class DateTimePickerHelper
  {
    private esriFieldType _fieldType;
    // 0 is date only, 1 is seconds, 2 is milliseconds, 3 is microseconds, 4 is UTC with offset.
    private int _precision = 2;

    public DateTimePickerHelper(esriFieldType fieldType)
    {
      _fieldType = fieldType;
    }

    public DateTime? Date { get; set; }

    /// <summary>Only a TimestampOffset value has an offset.</summary>
    public TimeSpan? Offset { get; set; }

    public void UpdateFieldType(esriFieldType fieldType) => _fieldType = fieldType;

    /// <summary>The knowledge graph's own field types are numbered as the CIM ones.</summary>
    public void UpdateFieldType(SupportedEsriFieldType fieldType) => _fieldType = (esriFieldType)(int)fieldType;

    public void UpdatePrecision(int precision) => _precision = precision;

    /// <summary>
    /// Reads a value into Date and Offset; a value that is no date of the field's kind clears both.
    /// </summary>
    public void UpdateDisplayValue(object value)
    {
      Date = null;
      Offset = null;
      DateTimeOffset? dto = value switch
      {
        DateTimeOffset o => o,
        DateTime d => new DateTimeOffset(d.Ticks, _fieldType == esriFieldType.esriFieldTypeTimestampOffset ? TimeZoneInfo.Local.GetUtcOffset(d) : TimeSpan.Zero),
        string s when DateTimeOffset.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out var p) => p,
        _ => null
      };
      if (dto == null)
        return;
      DateTime date = dto.Value.DateTime;
      switch (_fieldType)
      {
        case esriFieldType.esriFieldTypeDateOnly:
          date = date.Date;
          break;
        case esriFieldType.esriFieldTypeTimestampOffset:
          Offset = dto.Value.Offset;
          break;
        case esriFieldType.esriFieldTypeDate:
          date = _precision switch
          {
            0 => date.Date,
            1 => date.AddTicks(-(date.Ticks % TimeSpan.TicksPerSecond)),
            2 => date.AddTicks(-(date.Ticks % TimeSpan.TicksPerMillisecond)),
            3 => date.AddTicks(-(date.Ticks % 10)),
            _ => date
          };
          break;
      }
      Date = date;
    }
  }
}
