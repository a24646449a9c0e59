/*
 * Runs the current timeline pane's MoveToPreviousFeatureCommand on click; enabled only while a
 * pane exists and its CanMoveToPreviousFeature is true.
 */
using System.Windows.Input;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    sealed class TimelinePreviousFeatureButton : TimelineRibbonCommandButtonBase
    {
        internal override ICommand ButtonCommand => CurrentTimelinePane?.MoveToPreviousFeatureCommand;

        protected override void OnUpdate()
        {
            Enabled = CurrentTimelinePane?.CanMoveToPreviousFeature ?? false;
        }
    }
}
