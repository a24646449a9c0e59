/*
 * Tool button that passes "Select" to the pane's SetToolTimelineCommand and shows as checked while
 * the select tool is enabled.
 */
using System.Windows.Input;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    sealed class TimelineSelectToolButton : TimelineToolRibbonButtonBase
    {
        internal override string ToolName => "Select";

        internal override ICommand ButtonCommand => CurrentTimelinePane?.SetToolTimelineCommand;

        internal override object ButtonCommandParameter => ToolName;
    }
}
