using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines
{
  /// <summary>
  /// Gives an enum value's description (its Description or LocalizableDescription attribute), or its name when it has none.
  /// </summary>
  internal class EnumToFriendlyNameConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value is not Enum enumValue)
        return value?.ToString() ?? string.Empty;
      var name = enumValue.ToString();
      var field = enumValue.GetType().GetField(name);
      return field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? name;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;
  }
}
