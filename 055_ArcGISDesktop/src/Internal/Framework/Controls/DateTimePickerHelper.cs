using System;
using System.ComponentModel;
using System.Globalization;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  /// <summary>
  /// The date and UTC offset that a date-time picker shows for a value of a date-like field:
  /// Date, DateOnly, TimeOnly or TimestampOffset. Values typed or read as text, DateTime or
  /// DateTimeOffset are split into the picker's date and offset parts. A change of the date or the
  /// offset is told through PropertyChanged.
  /// </summary>
  public class DateTimePickerHelper : INotifyPropertyChanged
  {
    private esriFieldType _fieldType;
    // 0 is date only, 1 is seconds, 2 is milliseconds, 3 is microseconds, 4 is UTC with offset.
    private int _precision = 2;

    public DateTimePickerHelper(esriFieldType fieldType)
    {
      _fieldType = fieldType;
    }

    private DateTime? _date;
    private TimeSpan? _offset;

    public event PropertyChangedEventHandler PropertyChanged;

    public DateTime? Date
    {
      get => _date;
      set
      {
        if (_date == value)
          return;
        _date = value;
        OnPropertyChanged(nameof(Date));
        OnPropertyChanged(nameof(DisplayValue));
      }
    }

    /// <summary>Only a TimestampOffset value has an offset.</summary>
    public TimeSpan? Offset
    {
      get => _offset;
      set
      {
        if (_offset == value)
          return;
        _offset = value;
        OnPropertyChanged(nameof(Offset));
        OnPropertyChanged(nameof(DisplayValue));
      }
    }

    /// <summary>
    /// The picked value as text in the current culture, as the field's kind shows it: the date of
    /// a DateOnly, the time of a TimeOnly, the date and time with its offset (the local one where
    /// none is set) of a TimestampOffset, the date alone or the date and time of a Date by its
    /// precision; null when no date is picked.
    /// </summary>
    public string DisplayValue
    {
      get
      {
        if (!_date.HasValue)
          return null;
        DateTime date = _date.Value;
        switch (_fieldType)
        {
          case esriFieldType.esriFieldTypeDateOnly:
            return date.ToString("d", CultureInfo.CurrentCulture);
          case esriFieldType.esriFieldTypeTimeOnly:
            return date.ToString("T", CultureInfo.CurrentCulture);
          case esriFieldType.esriFieldTypeTimestampOffset:
            return new DateTimeOffset(date.Ticks, _offset ?? TimeZoneInfo.Local.GetUtcOffset(date)).ToString(CultureInfo.CurrentCulture);
          default:
            return date.ToString(_precision == 0 ? "d" : "G", CultureInfo.CurrentCulture);
        }
      }
    }

    public void UpdateFieldType(esriFieldType fieldType) => _fieldType = fieldType;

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

    private void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
  }
}
