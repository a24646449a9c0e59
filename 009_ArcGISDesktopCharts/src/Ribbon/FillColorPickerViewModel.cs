/*
 * Fill and line color pickers for chart elements. Each binds the shared base to one color style
 * type and both set the same SharedSizeGroup value. Each enables itself only when ChartUtils
 * allows that style for the element and a chart is active.
 */
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Microsoft.Win32;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Mapping.CommonControls.Ribbon;

namespace ArcGIS.Desktop.Charts.Ribbon
{
    public class FillColorPickerViewModel : FormatColorPickerViewModelBase
    {

        public FillColorPickerViewModel()
            : base(FormatStyleType.enumStyleType_Color, false)
        {
            // Both pickers set this same group value.
            this.SharedSizeGroup = "Fill/Line";
        }

        public FillColorPickerViewModel(bool isInRibbon)
            : base(FormatStyleType.enumStyleType_Color, false, isInRibbon)
        {
            this.SharedSizeGroup = "Fill/Line";
        }

        public override bool IsColorEnabled()
        {
            // In the ribbon no element is passed to the check; other instances check their own
            // SelectedElement. An active chart is required either way.
            return ChartUtils.IsFormatStyleEnabled(FormatStyleType.enumStyleType_Color, _isInRibbon ? null : SelectedElement) && ChartUtils.GetActiveChart() != null;
        }
    }

    /// <summary>
    /// Works like the fill picker, but for the line color style.
    /// </summary>
    public class LineColorPickerViewModel : FormatColorPickerViewModelBase
    {
        public LineColorPickerViewModel()
            : base(FormatStyleType.enumStyleType_LineColor, false)
        {
            this.SharedSizeGroup = "Fill/Line";
        }

        public LineColorPickerViewModel(bool isInRibbon)
            : base(FormatStyleType.enumStyleType_LineColor, false, isInRibbon)
        {
            this.SharedSizeGroup = "Fill/Line";
        }
        public override bool IsColorEnabled()
        {
            return ChartUtils.IsFormatStyleEnabled(FormatStyleType.enumStyleType_LineColor, _isInRibbon ? null : SelectedElement) && ChartUtils.GetActiveChart() != null;
        }
    }
}
