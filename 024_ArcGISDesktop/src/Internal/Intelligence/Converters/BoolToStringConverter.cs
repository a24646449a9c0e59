/*
 * Turns a bool into one of two configured strings for bindings, and parses those strings back,
 * falling back to DefaultReturnValue when text matches neither.
 */
using System;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Intelligence.Converters
{
  [ValueConversion(typeof(bool), typeof(string))]
  public sealed class BoolToStringConverter : IValueConverter
  {
    public string TrueValue { get; set; }
    public string FalseValue { get; set; }
    public bool? DefaultReturnValue { get; set; }

    /// <summary>
    /// Any non-bool value, null included, yields null, so the target gets no string rather than
    /// FalseValue.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      bool? bValue;

      if (value is bool)
        bValue = (bool) value;
      else
        return null;

      if (bValue == null)
        return null;

      return bValue == true ? TrueValue : FalseValue;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      var strVal = value as string;
      if (strVal == null)
        return DefaultReturnValue;

      if (string.IsNullOrWhiteSpace(strVal))
        return DefaultReturnValue;

      // The match is ordinal and case-sensitive: with TrueValue "Yes", the text "yes" falls
      // through to DefaultReturnValue; if TrueValue and FalseValue are equal, true wins.
      if (string.Equals(strVal, TrueValue))
        return true;

      if (string.Equals(strVal, FalseValue))
        return false;

      return DefaultReturnValue;
    }
  }
}
