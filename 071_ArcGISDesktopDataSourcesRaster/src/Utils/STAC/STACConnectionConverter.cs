/*
 * Turns a STAC catalog connection name into a WPF Visibility for a delete button: empty names and
 * the built-in catalog names hide the button, and any other name shows it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.STAC
{
    // This Class Converter for usre-defined STAC Catalog
    // List 1 : "Microsoft Planetary Computer", "Earth search v0", "Earth search v1"
    internal sealed class STACConnectionConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            // The match is exact and case-sensitive, so "earth search v1" would still show the
            // button.
            List<string> STACCatalogList1 = new List<string>()
            { "Microsoft Planetary Computer",
            "Earth search v0",
            "Earth search v1"
            };

            // The parameter must be non-null because ToString is called on it, and any parameter
            // other than DeleteButtonVisibility yields null.
            if (parameter.ToString() == "DeleteButtonVisibility")
            {
                string stringValue = value.ToString();

                if (String.IsNullOrEmpty(stringValue))
                    return Visibility.Hidden;

                else if (STACCatalogList1.Contains(stringValue))
                    return Visibility.Hidden;

                else
                    return Visibility.Visible;
            }
            return null;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            // Conversion is one-way, and binding back throws.
            throw new NotImplementedException();
        }
    }
}
