/*
 * On click, runs the current pane's clear-selection command. It is enabled only while there is a
 * pane and it reports that it can clear.
 */
using System.Windows.Input;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels;
namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
	internal sealed class TimelineClearSelectionButton : TimelineRibbonCommandButtonBase
	{
		internal override ICommand ButtonCommand => base.CurrentTimelinePane?.ClearSelectionCommand;

		protected override void OnUpdate()
		{
			base.Enabled = base.CurrentTimelinePane?.CanClearSelection() ?? false;
		}
	}
}
