/*
 * Maps an evaluator reference kind, given as an int or as a value convertible to one, to its short
 * localized name from the travel attributes resources. The steps match the description converter
 * but pick name strings. RefNone gives an empty string, so nothing shows, and values outside the
 * three known members give DependencyProperty.UnsetValue.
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

    public sealed class EvaluatorRefTypeToLocalizedNameConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if (!ConverterHelper.HasValue(value))
                return DependencyProperty.UnsetValue;

            // CurrentCulture, not the binding's culture argument, governs number parsing.
            var culture = CultureInfo.CurrentCulture;

            int localValue = 0;
            // A boxed int is unboxed directly. Other types, such as string, long or an enum, go
            // through System.Convert, which throws for non-numeric text.
            if (value is int)
                localValue = (int)value;
            else
            {
                try
                {
                    localValue = System.Convert.ToInt32(value, culture);
                }
                catch
                {
                    return DependencyProperty.UnsetValue;
                }
            }

            // The cast never fails; an undefined number simply matches no case below.
            var type = (EvaluatorRefType)localValue;
            string retVal = string.Empty;

            switch (type)
            {
                case EvaluatorRefType.RefNone:
                    retVal = string.Empty;  // none layer is not visually relevant
                    break;
                case EvaluatorRefType.RefDefault:
                    retVal = TravelAttributesPropertyPageViewRes.EvaluatorReferencesDefault;
                    break;
                case EvaluatorRefType.RefAlong:
                    retVal = TravelAttributesPropertyPageViewRes.EvaluatorReferencesAlong;
                    break;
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
