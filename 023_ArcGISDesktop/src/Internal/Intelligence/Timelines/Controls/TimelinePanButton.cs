/*
 * Sets the pane's tool by passing its tool name, "Pan", as the set-tool command parameter. The
 * base class shows it checked from PanToolEnabled.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels;
using System.Windows.Input;
namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
	internal sealed class TimelinePanButton : TimelineToolRibbonButtonBase
	{
		internal override string ToolName => "Pan";

		internal override ICommand ButtonCommand => base.CurrentTimelinePane?.SetToolTimelineCommand;

		internal override object ButtonCommandParameter => ToolName;
	}
}
