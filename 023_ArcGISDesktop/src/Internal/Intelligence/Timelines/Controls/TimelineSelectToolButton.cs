/*
 * Sets the pane's tool by passing "Select" as the set-tool command parameter. It shows checked
 * from SelectToolEnabled.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels;
using System.Windows.Input;
namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
	internal sealed class TimelineSelectToolButton : TimelineToolRibbonButtonBase
	{
		internal override string ToolName => "Select";

		internal override ICommand ButtonCommand => base.CurrentTimelinePane?.SetToolTimelineCommand;

		internal override object ButtonCommandParameter => ToolName;
	}
}
