/*
 * Tool button that passes "Zoom" to the pane's SetToolTimelineCommand and shows as checked while
 * the zoom tool is enabled.
 */
using System.Windows.Input;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    class TimelineZoomToolButton : TimelineToolRibbonButtonBase
    {
        internal override string ToolName => "Zoom";

        internal override ICommand ButtonCommand => CurrentTimelinePane?.SetToolTimelineCommand;

        internal override object ButtonCommandParameter => ToolName;
    }
}
