using System;
using System.Globalization;
using System.Windows.Data;

using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>
  /// An enum value's localized name, from the part's resources under
  /// "Enum2LStringConverter_" + the enum's full name without dots + "_" + the value's name
  /// (for example the diagram's MultipleGraphsPlacement and LinkShape values); a value with no
  /// resource shows its own name.
  /// </summary>
  internal class enumToLocalizedStringConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value == null) return null;
      var type = value.GetType();
      if (!type.IsEnum) return value.ToString();
      string key = "Enum2LStringConverter_" + type.FullName.Replace(".", string.Empty).Replace("+", string.Empty) + "_" + value;
      return GpResources.ResourceManager.GetString(key, culture) ?? value.ToString();
    }

    /// <summary>Names go one way only.</summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;
  }
}
