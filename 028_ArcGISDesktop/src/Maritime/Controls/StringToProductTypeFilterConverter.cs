/*
 * Turns an S57SetScaleBandVM.NISProductType value into the localized filter label from
 * SetScaleBandRes, for display in bound WPF controls. The conversion only goes one way:
 * ConvertBack hands the incoming value back untouched, so no enum value is ever recovered from the
 * label text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ArcGIS.Desktop.Maritime.Controls
{
    internal class StringToProductTypeFilterConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)                        
        {
            string retVal = "";

            // Anything that is not a NISProductType, including null, is treated as ANY and so ends
            // up in the default branch.
            S57SetScaleBandVM.NISProductType productType = S57SetScaleBandVM.NISProductType.ANY;
            if (value is S57SetScaleBandVM.NISProductType)
                productType = (S57SetScaleBandVM.NISProductType)value;

            // Each named member maps to its own label, while ANY and any member not listed here
            // fall through to AnyProductFilter. For example, ENC_ONLY yields ENCOnlyProductFilter.
            switch (productType)
            {
                case S57SetScaleBandVM.NISProductType.ALL_ONLY:
                    {
                        retVal = Resources.SetScaleBandRes.AllOnlyProductFilter;
                        break;
                    }
                case S57SetScaleBandVM.NISProductType.CHART_ONLY:
                    {
                        retVal = Resources.SetScaleBandRes.ChartOnlyProductFilter;
                        break;
                    }
                case S57SetScaleBandVM.NISProductType.ENC_ONLY:
                    {
                        retVal = Resources.SetScaleBandRes.ENCOnlyProductFilter;
                        break;
                    }
                case S57SetScaleBandVM.NISProductType.NIS_ONLY:
                    {
                        retVal = Resources.SetScaleBandRes.NISOnlyProductFilter;
                        break;
                    }
                case S57SetScaleBandVM.NISProductType.ALL_AND_CHART:
                    {
                        retVal = Resources.SetScaleBandRes.AllAndChartProductFilter;
                        break;
                    }
                case S57SetScaleBandVM.NISProductType.ALL_AND_ENC:
                    {
                        retVal = Resources.SetScaleBandRes.AllAndENCProductFilter;
                        break;
                    }
                default:
                    {
                        retVal = Resources.SetScaleBandRes.AnyProductFilter;
                        break;
                    }
            }
            
            return retVal;
        }

        /// <summary>
        /// Returns the value as given, with no lookup from a label back to a product type.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }

}
