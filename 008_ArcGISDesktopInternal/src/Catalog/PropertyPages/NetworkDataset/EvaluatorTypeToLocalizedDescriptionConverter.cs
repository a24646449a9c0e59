/*
 * Produces the localized description of an evaluator type for display, in two stages. A private
 * method turns the incoming value into an int, casts it to EvaluatorType and picks the matching
 * description resource, and Convert then screens the result. The screening step turns every
 * non-text or blank outcome into DependencyProperty.UnsetValue, including the empty string chosen
 * for None, so the binding shows its fallback instead of empty text. Values the switch does not
 * know also end as UnsetValue.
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

    public sealed class EvaluatorTypeToLocalizedDescriptionConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            // Stage one may return either a string or UnsetValue. The checks below treat a failed
            // conversion and an empty description the same way.
            object obj = this.ConvertToLocalizedDescription(value, targetType, parameter, cultureInfo);
            string description;
            // The middle test both assigns description and rejects non-string results. The order
            // matters, since IsNullOrWhiteSpace must see the assigned string.
            if (!ConverterHelper.HasValue(obj) || 
                (null == (description = obj as string)) ||
                string.IsNullOrWhiteSpace(description))
                return DependencyProperty.UnsetValue;

            return description;
        }

        private object ConvertToLocalizedDescription(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if (!ConverterHelper.HasValue(value))
                return DependencyProperty.UnsetValue;

            // The binding's cultureInfo is not used here; CurrentCulture governs how text like "3"
            // is parsed.
            var culture = CultureInfo.CurrentCulture;

            int localValue = 0;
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
                    // Any conversion failure stops here with UnsetValue, such as the text "abc" or
                    // a number too large for an int.
                    return DependencyProperty.UnsetValue;
                }
            }

            var enumMemberValue = (EvaluatorType)localValue;
            string retVal = string.Empty;

            switch (enumMemberValue)
            {
                case EvaluatorType.None:
                    retVal = string.Empty;  // none layer is not visually relevant
                    break;
                case EvaluatorType.Unsupported:
                    retVal = TravelAttributesPropertyPageViewRes.Evaluator_Unsupported_TypeDescription;
                    break;
                case EvaluatorType.Constant:
                    retVal = TravelAttributesPropertyPageViewRes.Evaluator_Constant_TypeDescription;
                    break;
                case EvaluatorType.Function:
                    retVal = TravelAttributesPropertyPageViewRes.Evaluator_Function_TypeDescription;
                    break;
                case EvaluatorType.FieldScript:
                    retVal = TravelAttributesPropertyPageViewRes.Evaluator_FieldScript_TypeDescription;
                    break;
                case EvaluatorType.ElementScript:
                    retVal = TravelAttributesPropertyPageViewRes.Evaluator_ElementScript_TypeDescription;
                    break;
                case EvaluatorType.TurnCategoryPenalty:
                    retVal = TravelAttributesPropertyPageViewRes.Evaluator_TurnCategoryPenalty_TypeDescription;
                    break;
                case EvaluatorType.Traffic:
                    retVal = TravelAttributesPropertyPageViewRes.Evaluator_Traffic_TypeDescription;
                    break;
                case EvaluatorType.Transit:
                    retVal = TravelAttributesPropertyPageViewRes.Evaluator_Transit_TypeDescription;
                    break;
                default:
                    // Example: an int 99 with no member falls here, the same outcome Convert gives
                    // for the empty description of None.
                    return DependencyProperty.UnsetValue;
            }

            return retVal;
        }

        #endregion

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }
    }

    #endregion
}
