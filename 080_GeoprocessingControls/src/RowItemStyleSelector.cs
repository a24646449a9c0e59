/*
 * Chooses a row style: field-map rows whose RowType is "label" get LabelStyle, and every other
 * item gets GeneralRowStyle.
 */
using System.Windows;
using System.Windows.Controls;

namespace Geoprocessing.Controls
{
    class RowItemStyleSelector : StyleSelector
    {
        public Style LabelStyle { get; set; }
        public Style GeneralRowStyle { get; set; }
        public override Style SelectStyle(object item, DependencyObject container)
        {
            // Items of any other type fall through to GeneralRowStyle.
            var valItem = item as naClassFieldMap.row_item;
            if (valItem != null && valItem.RowType == "label")
                return LabelStyle;

            return GeneralRowStyle;
        }
    }
}
