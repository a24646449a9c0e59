/*
 * On click, runs the current timeline pane's export command. With no pane the command is null and
 * the click does nothing.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels;
using System.Windows.Input;
namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
	internal sealed class TimelineExportButton : TimelineRibbonCommandButtonBase
	{
		internal override ICommand ButtonCommand => base.CurrentTimelinePane?.ExportCommand;
	}
}
