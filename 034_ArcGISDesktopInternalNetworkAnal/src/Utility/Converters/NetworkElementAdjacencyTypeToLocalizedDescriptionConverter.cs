/*
 * Turns an AdjacencyType into localized display text. The binding Convert coerces an int, a boxed
 * enum or numeric text to the enum and hands it to the static Convert.
 * NetworkElementHeaderConverter.QueryHeaderParts also calls the static Convert directly to build
 * the adjacency part of an element header. Input rejected by ConverterHelper.HasValue or by
 * Convert.ToInt32 gives DependencyProperty.UnsetValue, and ConvertBack is not supported.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Data;

using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters
{
    [ValueConversion(typeof(AdjacencyType), typeof(string))]
    public sealed class NetworkElementAdjacencyTypeToLocalizedDescriptionConverter : IValueConverter
    {
        public object Convert(object value,
                              Type targetType,
                              object parameter,
                              System.Globalization.CultureInfo cultureInfo)
        {
            if (!ConverterHelper.HasValue(value))
            {
                return DependencyProperty.UnsetValue;
            }

            var enumerationAsInt = 0;
            if (value is int) // yup, even the int hosted by a union
            {
                enumerationAsInt = (int)value;
            }
            else
            {
                try
                {
                    enumerationAsInt = System.Convert.ToInt32(value, cultureInfo);
                }
                catch
                {
                    // Input that cannot be converted, such as non-numeric text, leaves the binding
                    // with its fallback rather than a wrong label.
                    return DependencyProperty.UnsetValue;
                }
            }

            return Convert((AdjacencyType)enumerationAsInt);
        }

        /// <summary>
        /// Start and Start_Cycle share one label. None and any value without a case return an empty
        /// string, so callers can test the result for blankness.
        /// </summary>
        public static string Convert(AdjacencyType enumValue)
        {
            string result = string.Empty;

            switch (enumValue)
            {
                case AdjacencyType.None:
                    result = string.Empty;
                    break;
                case AdjacencyType.At:
                    result = NetworkElementsExploreDockPaneViewRes.AdjacencyType_At;
                    break;
                case AdjacencyType.Start:
                case AdjacencyType.Start_Cycle:
                    result = NetworkElementsExploreDockPaneViewRes.AdjacencyType_Start;
                    break;
                case AdjacencyType.End:
                    result = NetworkElementsExploreDockPaneViewRes.AdjacencyType_End;
                    break;
                case AdjacencyType.BothStartAndEnd:
                    result = NetworkElementsExploreDockPaneViewRes.AdjacencyType_BothStartAndEnd;
                    break;
                case AdjacencyType.Interior:
                    result = NetworkElementsExploreDockPaneViewRes.AdjacencyType_Interior;
                    break;
                // Integers outside the listed members reach here and keep the empty result.
                default:
                    break;
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
        {
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }
    }
}
