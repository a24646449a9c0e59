/*
 * Turns an evaluator reference kind into its localized description text for display. The kind
 * arrives as an int or as anything System.Convert can make an int of. RefNone yields an empty
 * string, and RefDefault and RefAlong yield their resource strings. Anything else gives
 * DependencyProperty.UnsetValue, so the binding falls back.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls.Primitives;
using System.Globalization;
using ArcGIS.Core.Geometry;

using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    #region Travel Attributes Evaluator Converters

    public sealed class EvaluatorRefTypeToLocalizedDescriptionConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if (!ConverterHelper.HasValue(value))
                return DependencyProperty.UnsetValue;

            // Parsing uses CultureInfo.CurrentCulture rather than the cultureInfo argument the
            // binding passes, so text such as "1" is read by the thread's culture.
            var culture = CultureInfo.CurrentCulture;

            int localValue = 0;
            if (value is int)
                localValue = (int)value;
            else
            {
                try
                {
                    // Example: the string "2" becomes 2 and the double 1.6 rounds to 2, while
                    // "abc" throws and is caught below.
                    localValue = System.Convert.ToInt32(value, culture);
                }
                catch
                {
                    return DependencyProperty.UnsetValue;
                }
            }

            var type = (EvaluatorRefType)localValue;
            string retVal = string.Empty;

            switch (type)
            {
                case EvaluatorRefType.RefNone:
                    retVal = string.Empty;  // none layer is not visually relevant
                    break;
                case EvaluatorRefType.RefDefault:
                    retVal = TravelAttributesPropertyPageViewRes.EvaluatorReferencesDefaultDescription;
                    break;
                case EvaluatorRefType.RefAlong:
                    retVal = TravelAttributesPropertyPageViewRes.EvaluatorReferencesAlongDescription;
                    break;
                // An int with no matching member, such as 99, lands here.
                default:
                    return DependencyProperty.UnsetValue;
            }

            return retVal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }

        #endregion
    }

    #endregion
}
