using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;

using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters
{
    /// <summary>
    /// Converter between a delimited text representation of a collection of comparables (e.g. integers, days of the week) and their typed collection
    /// </summary>
    internal static class DelimitedComparableValuesConverter<T>
    where T : IComparable, IConvertible
    {
        /// <summary>
        /// Intentionally lenient method which parses a string for a set of delimited values
        /// and reflects those in a sorted set of comparable values (after removing duplicates). If any value is not parsable
        /// then no values are returned, otherwise the values are stored in order.
        /// </summary>
        /// <param name="delimitedText">Text fragment containing set of values (presumably delimited using specified routine)</param>
        /// <param name="sort">True to sort after parsing input, false otherwise</param>
        /// <returns>Returns valid value entries in ordered list</returns>
        internal static IEnumerable<T> Parse(string delimitedText, bool sort = true)
        {
            // All or nothing: one bad item makes the whole result empty. For example "3, 1, 3"
            // gives 1, 3 when sorted, and "1, x" gives nothing.
            T[]? numbers = null;
            var items = StringUtility.ParseToStrings(delimitedText);
            if (Array.TrueForAll(items, s => TryParseItem(s, out T dummy)))
            {
                // Duplicates are removed before sorting; without sorting the first-seen order is
                // kept.
                numbers = Array.ConvertAll(items, ParseItem).Distinct().ToArray();
            }

            if (sort)
            {
                if ((numbers is not null) && numbers.Any())
                {
                    Array.Sort(numbers);   // inplace
                }
            }
            return numbers ?? Enumerable.Empty<T>();
        }

        /// <summary>
        /// Joins values with the culture's list delimiter; null gives an empty string, and the
        /// trailing delimiter is only added when something was written.
        /// </summary>
        internal static string Describe(IEnumerable<T> values, bool insertTrailingDelimiter = false)
        {
            StringBuilder sb = new();
            if (values is not null)
            {
                var culture = CultureInfo.CurrentCulture;
                string delim = StringUtility.DefaultListDelimiter();

                foreach (T value in values)
                {
                    // The delimiter is written before each value after the first, even if that
                    // value turns out empty.
                    if (sb.Length > 0)
                    {
                        sb.Append(delim);
                    }
                    if (!string.IsNullOrEmpty(value.ToString(culture)))
                    {
                        sb.Append(value.ToString(culture));
                    }
                }
                if ((sb.Length > 0) && insertTrailingDelimiter)
                {
                    sb.Append(delim);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Only called after TryParseItem has succeeded for every item, so the default result is
        /// never used.
        /// </summary>
        private static T ParseItem(string itemText)
        {
            TryParseItem(itemText, out T result);
            return result;
        }
        /// <summary>
        /// Empty text, a type without a string converter, a null result or any exception all count
        /// as unparsable.
        /// </summary>
        private static bool TryParseItem(string itemText, out T value)
        {
            value = default;
            try
            {
                if (!string.IsNullOrEmpty(itemText))
                {
                    TypeConverter? converter = TypeDescriptor.GetConverter(typeof(T));
                    if (converter?.CanConvertFrom(typeof(string)) ?? false)
                    {
                        var converted = converter.ConvertFromString(itemText);
                        if (converted is not null)
                        {
                            value = (T)converted;
                            return true;
                        }
                    }
                }
            }
            catch
            {
                // just try to reinforce very lenient stance.
            }
            value = default;
            return false;
        }
    }
}
