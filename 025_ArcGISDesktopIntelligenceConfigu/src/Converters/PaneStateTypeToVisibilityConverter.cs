/*
 * Shows an element only when the bound pane state equals the state passed as the converter
 * parameter. The converter is one-way.
 */
using ArcGIS.Desktop.Intelligence.Configuration.Enums;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Intelligence.Configuration.Converters
{
  [ValueConversion(typeof(PaneStateType), typeof(Visibility))]
  internal class PaneStateTypeToVisibilityConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // A missing value or parameter collapses the element.
      if (value == null || parameter == null)
        return Visibility.Collapsed;

      var state = (PaneStateType)value;
      // The parameter must be a boxed PaneStateType, such as an x:Static reference. A plain string
      // from XAML makes this cast throw.
      var checkFor = (PaneStateType)parameter;

      if (state.Equals(checkFor))
        return Visibility.Visible;

      return Visibility.Collapsed;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // One-way only.
      throw new NotImplementedException();
    }
  }
}
