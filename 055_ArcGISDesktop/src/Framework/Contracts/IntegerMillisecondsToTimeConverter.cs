using System;
using System.Globalization;
using System.Windows.Data;

namespace ArcGIS.Desktop.Framework.Contracts
{
  /// <summary>
  /// Shows a time held in whole milliseconds in the unit that the converter parameter names ("s" seconds,
  /// "m" minutes, else milliseconds), and reads an entry in that unit back to milliseconds.
  /// </summary>
  public sealed class IntegerMillisecondsToTimeConverter : IValueConverter
  {
    public static readonly IntegerMillisecondsToTimeConverter Instance = new IntegerMillisecondsToTimeConverter();

    private static double Factor(object parameter) => (parameter as string) switch { "s" => 1000.0, "m" => 60000.0, _ => 1.0 };

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
      value is int milliseconds ? (milliseconds / Factor(parameter)).ToString(culture) : string.Empty;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
      double.TryParse(value as string, NumberStyles.Float, culture, out double time) ? (int)Math.Round(time * Factor(parameter)) : Binding.DoNothing;
  }
}
