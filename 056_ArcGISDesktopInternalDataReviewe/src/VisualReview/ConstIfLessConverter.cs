using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.DataReviewer.VisualReview
{
  /// <summary>
  /// Represent a converter that returns the constant object <paramref name="parameter"/> if
  /// the input <paramref name="value"/> is less than the specified parameter; otherwise 
  /// returns <paramref name="value"/> based on value and parameter type.
  /// </summary>
  public sealed class ConstIfLessConverter : IValueConverter
  {
    /// <summary>
    /// Convert value.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="targetType">The type of the target.</param>
    /// <param name="parameter">The parameter.</param>
    /// <param name="cultureInfo">The culture info.</param>
    /// <returns>
    /// The larger of <paramref name="value"/> and <paramref name="parameter"/>, or the Unset value.
    /// </returns>
    public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
    {
      // Null, DBNull, UnsetValue and blank strings all give UnsetValue, so the binding falls back.
      if (!HasValue(value))
      {
        return DependencyProperty.UnsetValue;
      }

      // convert input value
      double input;
      if (value is double d)
      {
        input = d;
      }
      else
      {
        try
        {
          // A value that cannot be converted gives UnsetValue. A parameter that cannot be
          // converted is treated as 0 instead.
          input = System.Convert.ToDouble(value, cultureInfo);
        }
        catch
        {
          return DependencyProperty.UnsetValue;
        }
      }

      // convert parameter
      double parameterAsDouble = 0;
      if (HasValue(parameter))
      {
        if (parameter is double d1)
        {
          parameterAsDouble = d1;
        }
        else
        {
          try
          {
            parameterAsDouble = System.Convert.ToDouble(parameter, cultureInfo);
          }
          catch
          {
            parameterAsDouble = 0;
          }
        }
      }

      // now return the 'minimum', which is input if above the specified parameter (else the parameter itself)
      return input - parameterAsDouble < 0 ? parameterAsDouble : input;
    }

    // Does not support two-way binding.
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
    {
      if (this == null)
      {
        throw new ArgumentNullException();
      }

      throw new NotSupportedException(GetType().Name + " is a OneWay value converter.");
    }

    /// <summary>
    /// A string counts only when it has something other than whitespace.
    /// </summary>
    private static bool HasValue(object value)
    {
      if (value != null && value != DBNull.Value && value != DependencyProperty.UnsetValue)
      {
        return !(value is string str) || !string.IsNullOrWhiteSpace(str);
      }

      return false;
    }
  }
}
