/*
 * Tool button that passes "Pan" as the parameter of the pane's SetToolTimelineCommand and shows as
 * checked while the pan tool is enabled.
 */
using System.Windows.Input;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    sealed class TimelinePanButton : TimelineToolRibbonButtonBase
    {
        internal override string ToolName => "Pan";

        internal override ICommand ButtonCommand => CurrentTimelinePane?.SetToolTimelineCommand;

        internal override object ButtonCommandParameter => ToolName;
    }
}
