using System;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  /// <summary>
  /// Supported Number Format
  /// </summary>
  public enum SupportedNumberFormat
  {
    /// <summary>
    /// No Number Format. Will return the passed
    /// value as a string without applying any formatting
    /// </summary>
    None = 0,
    /// <summary>
    /// Numeric Number Format
    /// </summary>
    Numeric = 1,
    /// <summary>
    /// Percentage Number Format
    /// </summary>
    Percentage = 2,
    /// <summary>
    /// Currency Number Format
    /// </summary>
    Currency = 3,
    /// <summary>
    /// Rate Number Format
    /// </summary>
    Rate = 4,
    /// <summary>
    /// Fraction Number Format
    /// </summary>
    Fraction = 5,
    /// <summary>
    /// Scientific Number Format
    /// </summary>
    Scientific = 6,
    /// <summary>
    /// Direction Number Format
    /// </summary>
    Direction = 7,
    /// <summary>
    /// Angle Number Format
    /// </summary>
    Angle = 8,
    /// <summary>
    /// Date Number Format
    /// </summary>
    Date = 9,
    /// <summary>
    /// Date Only Number Format
    /// </summary>
    DateOnly = 10,
    /// <summary>
    /// Time Only Number Format
    /// </summary>
    TimeOnly = 11,
    /// <summary>
    /// Timestamp Offset Number Format
    /// </summary>
    TimestampOffset = 12,
    /// <summary>
    /// Custom Number Format
    /// </summary>
    Custom = 13,
    /// <summary>
    /// All Number Formats
    /// </summary>
    All = 14,
    /// <summary>
    /// General Number Format
    /// </summary>
    General = 15,
    /// <summary>
    /// Exponential Number Format
    /// </summary>
    Exponential = 16,
    /// <summary>
    /// No CIM number format (none given, or of a kind not listed here)
    /// </summary>
    NonCIM = 17
    ,
    // The report text dialog's formats of another version: the number (Numeric, same value), and the file size,
    // coordinate, string, date and time formats (numbers no file gives).
    Number = Numeric,
    FileSize = 18,
    Coordinate = 19,
    String = 20,
    ShortDate = 21,
    LongDate = 22,
    ShortTime = 23,
    LongTime = 24,
    ShortDateShortTime = 25,
    LongDateShortTime = 26
  }
}
