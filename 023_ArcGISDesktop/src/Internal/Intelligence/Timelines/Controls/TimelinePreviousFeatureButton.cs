/*
 * On click, runs the pane's move-to-previous-feature command. It is enabled only while there is a
 * pane that reports it can move back.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels;
using System.Windows.Input;
namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
	internal sealed class TimelinePreviousFeatureButton : TimelineRibbonCommandButtonBase
	{
		internal override ICommand ButtonCommand => base.CurrentTimelinePane?.MoveToPreviousFeatureCommand;

		protected override void OnUpdate()
		{
			base.Enabled = base.CurrentTimelinePane?.CanMoveToPreviousFeature ?? false;
		}
	}
}
