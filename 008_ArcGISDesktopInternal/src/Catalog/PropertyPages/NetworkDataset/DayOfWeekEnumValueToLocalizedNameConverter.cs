/*
 * Turns an integer day-of-week value into the current culture's full or abbreviated day name for
 * WPF bindings. UseAbbreviation picks which form is used, and binding back is not supported.
 */
using System;
using System.Globalization;

using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public sealed class DayOfWeekEnumValueToLocalizedNameConverter : IValueConverter
    {
        #region Constructors
        public DayOfWeekEnumValueToLocalizedNameConverter()
        {
            // Full names are the default, for example Monday rather than Mon under an English
            // culture.
            this.UseAbbreviation = false;
        }
        #endregion

        #region Properties
        public bool UseAbbreviation { get; set; }
        #endregion

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if (!ConverterHelper.HasValue(value))
                return System.Windows.DependencyProperty.UnsetValue;

            CultureInfo currentCulture = CultureInfo.CurrentCulture;

            int intValue = 0;
            if (value is int)
                intValue = (int)value;

            else
            {
                try
                {
                    // Non-int values, such as a boxed DayOfWeek or a numeric string, are converted
                    // here with the thread culture; a failed conversion leaves the target unset.
                    intValue = System.Convert.ToInt32(value, currentCulture);
                }
                catch
                {
                    return DependencyProperty.UnsetValue;
                }
            }

            // The cast is unchecked, so 1 becomes Monday. GetDayName and GetAbbreviatedDayName
            // throw ArgumentOutOfRangeException for values outside 0 to 6, and this method does
            // not catch that exception.
            DayOfWeek dayOfWeek = (DayOfWeek)intValue;
            DateTimeFormatInfo dateTimeFormatInfo = currentCulture.DateTimeFormat;
            if (!this.UseAbbreviation)
                return dateTimeFormatInfo.GetDayName(dayOfWeek);

            return dateTimeFormatInfo.GetAbbreviatedDayName(dayOfWeek);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }

        #endregion
    }
}
