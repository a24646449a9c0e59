using System;
using System.Windows.Data;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.SiteSuitability.Enums;

namespace ArcGIS.Desktop.BusinessAnalyst.Suitability.Views.Converters
{
    /// <summary>
    /// Converts <see cref="SA_CriterionInfluence"/> string representation to bool value.
    /// </summary>
    /// <seealso cref="System.Windows.Data.IValueConverter"/>
    public class InfluenceToBoolConverter : IValueConverter
    {
        /// <summary>
        /// Gets or sets the default <see cref="SA_CriterionInfluence"/> value.
        /// </summary>
        /// <value>
        /// The default <see cref="SA_CriterionInfluence"/> value.
        /// </value>
        public SA_CriterionInfluence DefaultInflunce
        {
            // This is the influence this converter's checkbox stands for; Convert returns true
            // only for it.
            get;
            set;
        }

        /// <summary>
        /// Converts source value to the specified <see cref="SA_CriterionInfluence"/> type. 
        /// </summary>
        /// <param name="value">Source value to convert.</param>
        /// <param name="targetType">Should be <see cref="System.Boolean"/> type.</param>
        /// <param name="parameter">The parameter is not used.</param>
        /// <param name="culture">The culture to use in the converter. If what was passed into the converter's first argument is null, you should return either null or <see cref="System.Windows.DependencyProperty.UnsetValue"/>. The control will use either the default value or last value used as the return.</param>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Throws if value is null; an unparsable string returns false instead of throwing.
            return EnumTools.TryParseValue(value.ToString(), out SA_CriterionInfluence result) && result == DefaultInflunce;
        }

        /// <summary>
        /// Converts <see langword="true"/> value to <see cref="SA_CriterionInfluence"/> otherwise just returns <paramref name="parameter"/>.
        /// </summary>
        /// <param name="value">The value to convert</param>
        /// <param name="targetType">Should be <see cref="SA_CriterionInfluence"/> type.</param>
        /// <param name="parameter">Should be a <see cref="SA_CriterionInfluence"/> value.</param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unchecking returns the parameter, so the binding needs a ConverterParameter holding
            // the alternative influence, otherwise null is written back.
            return (bool)value ? DefaultInflunce : parameter;
        }
    }
}
