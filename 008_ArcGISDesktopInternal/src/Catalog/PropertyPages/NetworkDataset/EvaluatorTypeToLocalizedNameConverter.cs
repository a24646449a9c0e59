/*
 * Gives the localized name of an evaluator type, optionally wrapped in a format string set by the
 * caller. A private method converts the bound value to an int, casts it to EvaluatorType and asks
 * the internal static lookup for the name, turning an empty name into
 * DependencyProperty.UnsetValue. Convert then rejects blank results and applies Format1Arg. Being
 * internal, the static lookup can also serve other code in the assembly as a plain enum-to-name
 * mapping.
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

    public sealed class EvaluatorTypeToLocalizedNameConverter : IValueConverter
    {
        public EvaluatorTypeToLocalizedNameConverter()
        {
            // Starting empty means Convert returns the bare name until a format is set, for
            // example from XAML.
            this.Format1Arg = string.Empty;
        }

        /// <summary>
        /// A composite format with one placeholder; for example, "Type: {0}" turns a name N into
        /// "Type: N".
        /// </summary>
        public string Format1Arg { get; set; }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            object obj = this.ConvertToLocalizedName(value, targetType, parameter, cultureInfo);
            string name;
            if (!ConverterHelper.HasValue(obj) || null == (name = obj as string) || string.IsNullOrWhiteSpace(name))
                return DependencyProperty.UnsetValue;

            if (string.IsNullOrWhiteSpace(this.Format1Arg))
                return name;

            // A malformed format such as "{1}" makes string.Format throw FormatException. The
            // catch then falls back to the bare name rather than failing the binding.
            try
            {
                return string.Format(this.Format1Arg, name);
            }
            catch
            {
                return name;
            }
        }

        /// <summary>
        /// Returns string.Empty, never null, for None and for any value outside the listed members,
        /// so callers can test the result with IsNullOrEmpty.
        /// </summary>
        internal static string ConvertToLocalizedName(EvaluatorType enumValue)
        {
            switch (enumValue)
            {
                case EvaluatorType.None:
                    return string.Empty;  // none layer is not visually relevant
                case EvaluatorType.Unsupported:
                    return TravelAttributesPropertyPageViewRes.Evaluator_Unsupported_TypeName;
                case EvaluatorType.Constant:
                    return TravelAttributesPropertyPageViewRes.Evaluator_Constant_TypeName;
                case EvaluatorType.Function:
                    return TravelAttributesPropertyPageViewRes.Evaluator_Function_TypeName;
                case EvaluatorType.FieldScript:
                    return TravelAttributesPropertyPageViewRes.Evaluator_FieldScript_TypeName;
                case EvaluatorType.ElementScript:
                    return TravelAttributesPropertyPageViewRes.Evaluator_ElementScript_TypeName;
                case EvaluatorType.TurnCategoryPenalty:
                    return TravelAttributesPropertyPageViewRes.Evaluator_TurnCategoryPenalty_TypeName;
                case EvaluatorType.Traffic:
                    return TravelAttributesPropertyPageViewRes.Evaluator_Traffic_TypeName;
                case EvaluatorType.Transit:
                    return TravelAttributesPropertyPageViewRes.Evaluator_Transit_TypeName;
                // An undefined value such as (EvaluatorType)99 reaches here.
                default:
                    return string.Empty;
            }
        }

        private object ConvertToLocalizedName(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if (!ConverterHelper.HasValue(value))
                return DependencyProperty.UnsetValue;

            // Number parsing follows CurrentCulture, not the binding's culture argument.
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
                    return DependencyProperty.UnsetValue;
                }
            }

            // The cast fixes the argument type, so this calls the static EvaluatorType overload
            // rather than recursing into this method.
            var enumMemberName = ConvertToLocalizedName((EvaluatorType)localValue);
            // Empty here covers both None and unknown values, which the binding then sees as
            // UnsetValue.
            if (string.IsNullOrEmpty(enumMemberName))
                return DependencyProperty.UnsetValue;

            return enumMemberName;
        }


        #endregion


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }
    }

    #endregion
}
