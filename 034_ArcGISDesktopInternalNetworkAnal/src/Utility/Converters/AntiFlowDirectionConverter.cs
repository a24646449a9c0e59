/*
 * WPF value converter that turns a FlowDirection, an integer or a parsable string into the
 * opposite direction, returning DependencyProperty.UnsetValue when the input cannot be read as a
 * defined FlowDirection.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters
{
  [ValueConversion(typeof(FlowDirection), typeof(FlowDirection))]
  public sealed class AntiFlowDirectionConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
    {
      if (!Catalog.PropertyPages.NetworkDataset.ConverterHelper.HasValue(value))
        return (object) DependencyProperty.UnsetValue;
      FlowDirection result = FlowDirection.LeftToRight;
      // Integers are cast straight to the enum, so any number gets through here and is checked
      // only at the end.
      if (value is FlowDirection || value is int)
        result = (FlowDirection) value;
      else
      {
        try
        {
          // Strings such as "RightToLeft" or a numeric text parse to the enum, and a failed parse
          // leaves the binding unset.
          if (!Enum.TryParse<FlowDirection>(value?.ToString(), out result))
            return (object) DependencyProperty.UnsetValue;
        }
        catch
        {
          return (object) DependencyProperty.UnsetValue;
        }
      }
      // An undefined value such as 5 yields UnsetValue; otherwise RightToLeft becomes LeftToRight
      // and LeftToRight becomes RightToLeft.
      return !Enum.IsDefined(typeof (FlowDirection), (object) result) ? (object) DependencyProperty.UnsetValue : result != FlowDirection.LeftToRight ? (object) FlowDirection.LeftToRight : (object) FlowDirection.RightToLeft;
    }

    /// <summary>
    /// Reversing a direction twice gives the original back, so the same conversion serves both
    /// ways.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo) => this.Convert(value, targetType, parameter, cultureInfo);
  }
}
