/*
 * Resolves an image from a resource key given as the bound value. The value's ToString() serves as
 * the key, and a null value passes a null key on to the lookup.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public sealed class ResourceKeyToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            // Whatever the lookup returns, including null, goes straight to the target.
            return ImageResourceUtility.FindResourceImage(value != null ? value.ToString() : null);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            throw new NotSupportedException();
        }
    }
}
