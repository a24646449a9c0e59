/*
 * Shows an element only when every bool among the bound values is true, giving Visible or else
 * Collapsed (Hidden if Collapse is false), with Inverse flipping the combined result first.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.TerritoryDesign.ViewModels
{
  [ValueConversion(typeof(bool), typeof(Visibility))]
  internal sealed class BooleanAndToVisibilityConverter : IMultiValueConverter
  {
    public bool Collapse { get; set; } = true;

    public bool Inverse { get; set; }

    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      if (targetType != typeof(Visibility))
      {
        throw new InvalidOperationException("The target must be of type System.Windows.Visibility");
      }

      // Stays false when no value is a bool, including an empty array, so such a binding hides the
      // element unless Inverse is set.
      bool result = false;

      foreach (var value in values)
      {
        if (value is bool)
        {
          result = System.Convert.ToBoolean(value, CultureInfo.InvariantCulture);
          if (!result)
          {
            break;
          }
        }
      }

      result = (Inverse ? !result : result);

      return result ? Visibility.Visible
        : Collapse ? Visibility.Collapsed : Visibility.Hidden;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException("BooleanAndToVisibilityConverter is a OneWay converter.");
    }
  }
}
