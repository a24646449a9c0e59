/*
 * Runs the current timeline pane's MoveToNextFeatureCommand on click; enabled only while a pane
 * exists and its CanMoveToNextFeature is true.
 */
using System.Windows.Input;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    sealed class TimelineNextFeatureButton : TimelineRibbonCommandButtonBase
    {
        internal override ICommand ButtonCommand => CurrentTimelinePane?.MoveToNextFeatureCommand;

        protected override void OnUpdate()
        {
            Enabled = CurrentTimelinePane?.CanMoveToNextFeature ?? false;
        }
    }
}
