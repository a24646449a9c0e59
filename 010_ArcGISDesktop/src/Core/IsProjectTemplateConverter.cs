/*
 * Converts a bound value to true only when it is a ProjectTemplate, including subclasses, and to
 * false for anything else, including UnsetValue and null; ConvertBack throws.
 */
using System;
using System.Windows.Data;


namespace ArcGIS.Desktop.Core
{
  internal class IsProjectTemplateConverter : IValueConverter

  {
    #region IValueConverter Members

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      if (value == System.Windows.DependencyProperty.UnsetValue)
      {
        return false;
      }

      if (value is ArcGIS.Desktop.Core.ProjectTemplate)
      {
        return true;
      }
      return false;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotImplementedException();
    }
    #endregion
  }
}
