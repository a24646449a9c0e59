using System;

namespace ArcGIS.Desktop.Framework.Controls
{
  /// <summary>What a date and time picker shows and edits.</summary>
  public enum DateTimeMode
  {
    /// <summary>The date and the time to the second.</summary>
    DateTime,
    /// <summary>The date only.</summary>
    DateOnly,
    /// <summary>The time only.</summary>
    TimeOnly,
    /// <summary>The date and the time to the millisecond.</summary>
    DateTimeMS,
    /// <summary>The date and time with the offset from UTC.</summary>
    DateTimeOffset
  }

  /// <summary>The arguments of a date and time picker's SelectedDateChanged: the date chosen (null: none), with its offset in offset mode.</summary>
  public class DateChangedEventArgs : EventArgs
  {
    public DateChangedEventArgs(DateTime? date) { Date = date; }

    public DateChangedEventArgs(DateTimeOffset dateTimeOffset)
    {
      Date = dateTimeOffset.DateTime;
      DateTimeOffset = dateTimeOffset;
    }

    public DateTime? Date { get; }

    /// <summary>The date with its offset; null unless the picker is in offset mode.</summary>
    public DateTimeOffset? DateTimeOffset { get; }
  }

  public delegate void DateChangedEventHandler(object sender, DateChangedEventArgs e);
}
