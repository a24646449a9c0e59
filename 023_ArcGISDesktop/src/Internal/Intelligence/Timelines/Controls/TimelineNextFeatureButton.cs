/*
 * On click, runs the pane's move-to-next-feature command. It is enabled only while there is a pane
 * that reports it can move forward.
 */
using System.Windows.Input;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels;
namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
	internal sealed class TimelineNextFeatureButton : TimelineRibbonCommandButtonBase
	{
		internal override ICommand ButtonCommand => base.CurrentTimelinePane?.MoveToNextFeatureCommand;

		protected override void OnUpdate()
		{
			base.Enabled = base.CurrentTimelinePane?.CanMoveToNextFeature ?? false;
		}
	}
}
