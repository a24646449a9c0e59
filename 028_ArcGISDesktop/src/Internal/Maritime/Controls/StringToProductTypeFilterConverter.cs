/*
 * Turns an S57SetScaleBandVM.NISProductType value into the matching localized product filter text
 * from SetScaleBandRes for display. Null, a value of another type, ANY and any product type
 * without its own case all produce the "any product" filter. ConvertBack does not map the text
 * back to a product type; it returns the incoming value as it is.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
  class StringToProductTypeFilterConverter : IValueConverter
  {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            string filter = "";
            // Starts at ANY, so a null value or one that is not a NISProductType falls through to
            // the default branch.
            S57SetScaleBandVM.NISProductType productType = S57SetScaleBandVM.NISProductType.ANY;
            if (value is S57SetScaleBandVM.NISProductType) productType = (S57SetScaleBandVM.NISProductType)value;

            // Each listed product type picks its own resource string; ANY has no case of its own
            // and reaches the default.
            switch (productType)
            {
                case S57SetScaleBandVM.NISProductType.ALL_ONLY:
                    filter = Resources.SetScaleBandRes.AllOnlyProductFilter;
                    break;
                case S57SetScaleBandVM.NISProductType.NONE:
                    filter = Resources.SetScaleBandRes.NoneProductFilter;
                    break;
                case S57SetScaleBandVM.NISProductType.ENC_ONLY:
                    filter = Resources.SetScaleBandRes.ENCOnlyProductFilter;
                    break;
                case S57SetScaleBandVM.NISProductType.CHART_ONLY:
                    filter = Resources.SetScaleBandRes.ChartOnlyProductFilter;
                    break;
                case S57SetScaleBandVM.NISProductType.IENC_ONLY:
                    filter = Resources.SetScaleBandRes.IENCOnlyProductFilter;
                    break;
                case S57SetScaleBandVM.NISProductType.ICHART_ONLY:
                    filter = Resources.SetScaleBandRes.IChartOnlyProductFilter;
                    break;
                case S57SetScaleBandVM.NISProductType.BIENC_ONLY:
                    filter = Resources.SetScaleBandRes.BIENCOnlyProductFilter;
                    break;
                case S57SetScaleBandVM.NISProductType.AML_ONLY:
                    filter = Resources.SetScaleBandRes.AMLOnlyProductFilter;
                    break;
                case S57SetScaleBandVM.NISProductType.ALL_AND_ENC:
                    filter = Resources.SetScaleBandRes.AllAndENCProductFilter;
                    break;
                case S57SetScaleBandVM.NISProductType.ALL_AND_CHART:
                    filter = Resources.SetScaleBandRes.AllAndChartProductFilter;
                    break;
                case S57SetScaleBandVM.NISProductType.ALL_AND_IENC:
                    filter = Resources.SetScaleBandRes.AllAndIENCProductFilter;
                    break;
                case S57SetScaleBandVM.NISProductType.ALL_AND_ICHART:
                    filter = Resources.SetScaleBandRes.AllAndIChartProductFilter;
                    break;
                case S57SetScaleBandVM.NISProductType.ALL_AND_BIENC:
                    filter = Resources.SetScaleBandRes.AllAndBIENCProductFilter;
                    break;
                case S57SetScaleBandVM.NISProductType.ALL_AND_AML:
                    filter = Resources.SetScaleBandRes.AllAndAMLProductFilter;
                    break;
                case S57SetScaleBandVM.NISProductType.NIS_ONLY:
                    filter = Resources.SetScaleBandRes.NISOnlyProductFilter;
                    break;
                default:
                    // Reached for ANY, for a value that is not a NISProductType and for any enum
                    // value without a case. For example, a null binding value yields
                    // AnyProductFilter.
                    filter = Resources.SetScaleBandRes.AnyProductFilter;
                    break;
            }

            return filter;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // No parsing back to NISProductType is done, so a two-way binding would push the
            // filter string itself back to the source.
            return value;
        }

  }
}
