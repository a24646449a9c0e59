/*
 * Provides a one-way WPF binding converter that turns a numeric value into the display name of a
 * time reference support flag, plus static helpers that split a delimited text list into distinct
 * tokens and join tokens back into one string. The converter reduces any input to an integer
 * before passing it to the name lookup. The text helpers share the delimiter from
 * StringUtility.DefaultListDelimiter: joining pads it with a trailing space, and parsing splits on
 * its first character plus whitespace and null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters
{
  #region Value converters
  // Converts an enum value into its corresponding descriptive string.
  [ValueConversion(typeof(NATimeReferenceSupportFlag), typeof(string))]
  internal sealed class TimeReferenceSupportFlagEnumValueToLocalizedNameConverter : IValueConverter
  {
    #region IValueConverter implementation

    public object Convert(object value, System.Type targetType, object parameter, CultureInfo cultureInfo)
    {
      if (!ConverterHelper.HasValue(value))
        return DependencyProperty.UnsetValue;

      int enumValueInteger = 0;

      // A boxed int is unboxed directly; anything else goes through Convert.ToInt32 with the
      // binding culture, so the string "2" becomes 2.
      if (value is int)
      {
        int intValue = (int)(value);
        enumValueInteger = intValue;
      }
      else
      {
        try
        {
          enumValueInteger = System.Convert.ToInt32(value, cultureInfo);
        }
        catch
        {
          // Inputs that cannot be converted return UnsetValue instead of throwing out of the
          // binding.
          return DependencyProperty.UnsetValue;
        }
      }

      return NAEnumConverter.TimeReferenceSupportFlagToLocalizedName((NATimeReferenceSupportFlag)enumValueInteger);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
    {
      return ConverterHelper.ThrowConvertBackNotSupported(this);
    }

    #endregion
  }
  #endregion
  /// <summary>
  /// Utility functions for converting delimited strings to other formats.
  /// </summary>
  internal static class DelimitedStringsConverter
  {
    // Match the QG string editor behavior.
    private static string TextListDelimiterString => StringUtility.DefaultListDelimiter();

    // Insert a trailing white space for display only.
    private static string DisplayTextListDelimiterString
    {
      get
      {
        var result = TextListDelimiterString;

        // Only the last character is checked, so a delimiter "," becomes ", " while "; " stays
        // unchanged.
        var lastCharIndex = result.Length - 1;

        if (result[lastCharIndex] != ' ')
          result += ' ';

        return result;
      }
    }

    // Split on whitespace and/or the list delimiter.
    private static char[] SplitTextListDelimiterChars
    {
      get
      {
        var result = new List<char>(new[] { ' ', '\0', '\t' });

        // Only the first delimiter character joins the split set, so ", " contributes just ',';
        // its space is already in the list.
        char listDelimiter = TextListDelimiterString.First();

        if (result.IndexOf(listDelimiter) < 0)
          result.Add(listDelimiter);

        return result.ToArray();
      }
    }

    // Parses save object strings into array elements.
    internal static IEnumerable<string> Parse(string delimitedText)
    {
      string[] parsedValues = null;

      if (!string.IsNullOrEmpty(delimitedText))
      {
        var delimiterChars = SplitTextListDelimiterChars;

        // With delimiter ',', "a, b,,a" splits into "a", "", "b", "", "a"; dropping empties and
        // duplicates leaves "a", "b".
        parsedValues = delimitedText.Split(delimiterChars)
                                    .Where(s => !string.IsNullOrEmpty(s))
                                    .Distinct()
                                    .ToArray();
      }

      // Null or empty input returns an empty array rather than null.
      return parsedValues ?? Array.Empty<string>();
    }

    // Consolidates string values into a single delimited string.
    internal static string Describe(IEnumerable<string> valueStrings, bool insertTrailingDelimiter = false)
    {
      var listDelimiter = DisplayTextListDelimiterString;

      // Joining uses the space-padded delimiter, so "a" and "b" become "a, b" when the delimiter
      // is ",".
      var result = valueStrings != null && valueStrings.Any() ? string.Join(listDelimiter, valueStrings) :
                                                                string.Empty;

      // The trailing delimiter is added only to a non-empty result, so an empty or null list still
      // returns an empty string.
      if (!string.IsNullOrEmpty(result) && insertTrailingDelimiter)
        result += listDelimiter;

      return result;
    }
  }
}
