using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters
{
    /// <summary>
    /// Names a time reference usage flag; Verbose chooses the longer label and is passed straight
    /// to the helper.
    /// </summary>
    [ValueConversion(typeof(NATimeReferenceUsageFlag), typeof(string))]
    internal sealed class TimeReferenceUsageFlagEnumValueToLocalizedNameConverter : IValueConverter
    {
        #region Construction

        public TimeReferenceUsageFlagEnumValueToLocalizedNameConverter()
        {
            // Short labels are the default unless the XAML sets Verbose.
            Verbose = false;
        }

        #endregion Construction

        public bool Verbose { get; set; }

        #region IValueConverter interface implementation

        /// <summary>
        /// Takes a value (likely an int) and returns its name (if value corresponds to a enum value defined) or an empty string
        /// </summary>
        public object Convert(object value,
                              Type targetType,
                              object parameter,
                              System.Globalization.CultureInfo cultureInfo)
        {
            if (!ConverterHelper.HasValue(value))
            {
                return DependencyProperty.UnsetValue;
            }

            // An int is taken directly; other numeric types go through Convert.ToInt32, and
            // failures yield UnsetValue rather than an exception.
            var valueAsInt = 0;
            if (value is int) // yup, even the int hosted by a union
            {
                valueAsInt = (int)value;
            }
            else
            {
                try
                {
                    valueAsInt = System.Convert.ToInt32(value, cultureInfo);
                }
                catch
                {
                    return DependencyProperty.UnsetValue;
                }
            }
            // The value is cast without a range check, so undefined values are named by the
            // helper.
            return NATimeReferenceEnumsConverter.TimeReferenceUsageFlagEnumValueToString((NATimeReferenceUsageFlag)valueAsInt, Verbose);
        }

        /// <summary>
        /// The ConvertBack method is not used
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            // One-way only; a two-way binding would throw here.
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }
        #endregion
    }

    /// <summary>
    /// Names a time reference target category; one-way only.
    /// </summary>
    [ValueConversion(typeof(NATimeReferenceTargetCategoryType), typeof(string))]
    internal sealed class TimeReferenceTargetCategoryTypeToLocalizedNameConverter : IValueConverter
    {
        #region IValueConverter interface implementation

        /// <summary>
        /// Takes a value (likely an int) and returns its name (if value corresponds to a enum value defined) or an empty string
        /// </summary>
        public object Convert(object value,
                              Type targetType,
                              object parameter,
                              System.Globalization.CultureInfo cultureInfo)
        {
            if (!ConverterHelper.HasValue(value))
            {
                return DependencyProperty.UnsetValue;
            }

            // Same int-or-convertible rule as the usage flag converter; unconvertible input gives
            // UnsetValue.
            var valueAsInt = 0;
            if (value is int) // yup, even the int hosted by a union
            {
                valueAsInt = (int)value;
            }
            else
            {
                try
                {
                    valueAsInt = System.Convert.ToInt32(value, cultureInfo);
                }
                catch
                {
                    return DependencyProperty.UnsetValue;
                }
            }
            // No range check before the cast; undefined categories are left to the helper.
            return NATimeReferenceEnumsConverter.TimeReferenceTargetCategoryTypeToLocalizedName((NATimeReferenceTargetCategoryType)valueAsInt);
        }

        /// <summary>
        /// The ConvertBack method is not used
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }
        #endregion
    }
}
