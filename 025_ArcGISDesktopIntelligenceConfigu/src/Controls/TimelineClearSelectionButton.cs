/*
 * Runs the current timeline pane's ClearSelectionCommand on click; enabled only when a pane exists
 * and CanClearSelection returns true.
 */
using System.Windows.Input;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    sealed class TimelineClearSelectionButton : TimelineRibbonCommandButtonBase
    {
        internal override ICommand ButtonCommand => CurrentTimelinePane?.ClearSelectionCommand;

        protected override void OnUpdate()
        {
            Enabled = CurrentTimelinePane?.CanClearSelection() ?? false;
        }
    }
}
