/*
 * Ribbon button that shows the object tracker dock pane; its enabled state is left to the base
 * class.
 */
using ArcGIS.Desktop.Internal.MotionImagery;
using ArcGIS.Desktop.Internal.MotionImagery.ObjectTracking;

namespace ArcGIS.Desktop.MotionImagery.Ribbon
{
    internal sealed class OpenObjectTrackingDockPaneButton : PlayerRibbonButtonBase<VideoPlayerInternal>
    {
        protected override void OnClick() => VideoObjectTrackerDockPaneViewModel.Show();
    }
}
