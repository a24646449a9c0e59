/*
 * Turns a bound KeyGesture into the text WPF shows for it, using the binding's culture. Values
 * that are not a KeyGesture give DependencyProperty.UnsetValue.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Globalization;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    #region CodeInserter Converters

    public sealed class KeyGestureToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if (!ConverterHelper.HasValue(value))
                return DependencyProperty.UnsetValue;

            // Exceptions while building the display string are swallowed, so a bad gesture leaves
            // the binding on its fallback instead of throwing.
            try
            {
                KeyGesture keyGesture = value as KeyGesture;
                // Unlike the enum converters here, this one uses the cultureInfo argument the
                // binding passes.
                if (null != keyGesture)
                    return keyGesture.GetDisplayStringForCulture(cultureInfo);
            }
            catch
            {}

            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            return ConverterHelper.ThrowConvertBackNotSupported(this);
        }
    }

    #endregion
}
