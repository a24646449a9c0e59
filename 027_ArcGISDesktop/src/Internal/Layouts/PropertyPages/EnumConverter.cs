/*
 * Binds an enum property to a group of checkable controls. Convert reports whether the value's
 * text matches the converter parameter, ignoring case, so Center against "center" gives true.
 * ConvertBack parses the parameter into the target enum type only when the control becomes
 * checked.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace ArcGIS.Desktop.Internal.Layouts.PropertyPages
{
  class EnumConverter : IValueConverter
  {
    #region IValueConverter Members

    public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
    {
      if (value == null || parameter == null)
      {
        return false;
      }
      string checkValue = value.ToString();
      string targetValue = parameter.ToString();
      return checkValue.Equals(targetValue, StringComparison.InvariantCultureIgnoreCase);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
    {
      if (value == null)
        return Binding.DoNothing;

      bool useValue = (bool)value;
      string targetValue = parameter.ToString();
      // Unchecking returns Binding.DoNothing, so only the newly checked control writes the source.
      if (useValue)
        return Enum.Parse(targetType, targetValue);
      return Binding.DoNothing;
    }

    #endregion
  }
}
