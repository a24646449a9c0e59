/*
 * Font color picker for chart elements. It binds the base picker to the text color style and,
 * unlike the base default, enables itself only when ChartUtils allows text color for the element
 * and a chart is active. The element passed is null in the ribbon and SelectedElement elsewhere.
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
    public class FontColorPickerViewModel : FormatColorPickerViewModelBase
    {
        public FontColorPickerViewModel()
            : base(FormatStyleType.enumStyleType_TextColor, false)
        {
        }

        public FontColorPickerViewModel(bool isInRibbon)
            : base(FormatStyleType.enumStyleType_TextColor, false, isInRibbon)
        {
        }

        public override bool IsColorEnabled()
        {
            return ChartUtils.IsFormatStyleEnabled(FormatStyleType.enumStyleType_TextColor, _isInRibbon ? null : SelectedElement) && ChartUtils.GetActiveChart() != null;
        }
    }
}
