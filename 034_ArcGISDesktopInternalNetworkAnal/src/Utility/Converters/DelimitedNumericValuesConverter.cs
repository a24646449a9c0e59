/*
 * Converts between delimited text and a sorted set of distinct values of a numeric struct type T,
 * using the current culture's list separator. Parse splits the text, requires every item to parse,
 * then removes duplicates and sorts the values. Describe joins values with the display form of the
 * same delimiter. Because the space is one of the split characters, Describe's output reads back
 * through Parse. The delimiter is computed again on every call, so a culture change takes effect
 * at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters
{
  internal static class DelimitedNumericValuesConverter<T> where T : struct, IComparable, IConvertible
  {
    /// <summary>
    /// Falls back to "," when the culture gives no separator, and swaps the separator when it
    /// equals the decimal separator. For example, list "," with decimal "," gives ";", and list "."
    /// with decimal "." gives ",".
    /// </summary>
    private static string TextListDelimiterString
    {
      get
      {
        CultureInfo currentCulture = CultureInfo.CurrentCulture;
        string textDelimiter = currentCulture.TextInfo.ListSeparator;
        if (string.IsNullOrEmpty(textDelimiter)) textDelimiter = ",";
        string numberDecimalSeparator = currentCulture.NumberFormat.NumberDecimalSeparator;
        if (textDelimiter == numberDecimalSeparator) textDelimiter = numberDecimalSeparator == "," ? ";" : ",";
        return textDelimiter;
      }
    }

    /// <summary>
    /// Adds one space unless the delimiter already ends with one, so "," becomes ", ". Indexing the
    /// last character is safe because the delimiter above is never empty.
    /// </summary>
    private static string DisplayTextListDelimiterString
    {
      get
      {
        string textDelimiter = DelimitedNumericValuesConverter<T>.TextListDelimiterString;
        string displayDelimiter = textDelimiter;
        int length = textDelimiter.Length;
        if (textDelimiter[length - 1] != ' ')
          displayDelimiter = string.Format("{0} ", (object) textDelimiter);
        return displayDelimiter;
      }
    }

    /// <summary>
    /// Only the delimiter's first character is added to space, NUL and tab. A multi-character
    /// separator therefore splits on its first character alone.
    /// </summary>
    private static char[] SplitTextListDelimiterChars
    {
      get
      {
        List<char> charList = new List<char>((IEnumerable<char>) new char[3]
        {
          ' ',
          '\0',
          '\t'
        });
        char ch = DelimitedNumericValuesConverter<T>.TextListDelimiterString[0];
        if (charList.IndexOf(ch) < 0)
          charList.Add(ch);
        return charList.ToArray();
      }
    }

    /// <summary>
    /// Null or empty input, or any item that fails to parse, yields an empty array and never null.
    /// With "," as the delimiter, "5, 2, 5" splits to "5", "2", "5" and returns [2, 5].
    /// </summary>
    internal static IEnumerable<T> Parse(string delimitedText)
    {
      T[] parsedValues = (T[]) null;
      if (!string.IsNullOrEmpty(delimitedText))
      {
        char[] chArray = DelimitedNumericValuesConverter<T>.SplitTextListDelimiterChars;
        // Drops the empty pieces that adjacent separators produce, such as the one between "," and
        // " ", and also drops duplicate texts.
        string[] itemStrings = ((IEnumerable<string>) ((IEnumerable<string>) delimitedText.Split(chArray)).Where<string>((Func<string, bool>) (s => !string.IsNullOrEmpty(s))).ToArray<string>().Distinct<string>()).ToArray<string>();
        // The check is all or nothing: "1, x" returns an empty result, not [1].
        if (Array.TrueForAll<string>(itemStrings, (Predicate<string>) (s =>
        {
          T parsed;
          return DelimitedNumericValuesConverter<T>.TryParseItem(s, out parsed);
        })))
        {
          // Distinct runs again because different texts can give the same value, for example "2"
          // and "02".
          T[] distinctValues = ((IEnumerable<T>) Array.ConvertAll<string, T>(itemStrings, new Converter<string, T>(DelimitedNumericValuesConverter<T>.ParseItem))).ToArray<T>().Distinct<T>().ToArray<T>();
          Array.Sort<T>(distinctValues);
          parsedValues = distinctValues;
        }
      }
      return (IEnumerable<T>) parsedValues ?? (IEnumerable<T>) new T[0];
    }

    /// <summary>
    /// A null sequence gives "". [2, 5] gives "2, 5", or "2, 5, " when a trailing delimiter is
    /// requested.
    /// </summary>
    internal static string Describe(IEnumerable<T> values, bool insertTrailingDelimiter = false)
    {
      StringBuilder stringBuilder = new StringBuilder();
      if (values != null)
      {
        string delimiterString = DelimitedNumericValuesConverter<T>.DisplayTextListDelimiterString;
        foreach (T value in values)
        {
          if (stringBuilder.Length > 0)
            stringBuilder.Append(delimiterString);
          stringBuilder.Append(value.ToString((IFormatProvider) CultureInfo.CurrentCulture));
        }
        // The trailing delimiter is added only when at least one value was written.
        if (stringBuilder.Length > 0 & insertTrailingDelimiter)
          stringBuilder.Append(delimiterString);
      }
      return stringBuilder.ToString();
    }

    /// <summary>
    /// This relies on Parse having validated every item first; a failure would silently give
    /// default(T).
    /// </summary>
    private static T ParseItem(string itemText)
    {
      T value;
      DelimitedNumericValuesConverter<T>.TryParseItem(itemText, out value);
      return value;
    }

    /// <summary>
    /// Parses with the TypeDescriptor converter for T. Any exception, a null result or a missing
    /// converter returns false with value set to default(T).
    /// </summary>
    private static bool TryParseItem(string itemText, out T value)
    {
      value = new T();
      try
      {
        if (!string.IsNullOrEmpty(itemText))
        {
          TypeConverter converter = TypeDescriptor.GetConverter(typeof (T));
          if (converter != null && converter.CanConvertFrom(typeof (string)))
          {
            object converted = converter.ConvertFromString(itemText);
            if (converted != null)
            {
              value = (T) converted;
              return true;
            }
          }
        }
      }
      catch (Exception)
      {
      }
      value = new T();
      return false;
    }
  }
}
