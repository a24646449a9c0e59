/*
 * Ribbon toggle that switches the player's object tracker to its Move tool. It reads as checked
 * while Move is the active tool.
 */
using ArcGIS.Desktop.Internal.MotionImagery;
using ArcGIS.Desktop.Internal.MotionImagery.ObjectTracking;

namespace ArcGIS.Desktop.MotionImagery.Ribbon
{
    internal class MoveTrackerButton : PlayerRibbonToggleButtonBase<VideoPlayerInternal>
    {
        public override bool IsCheckedImpl
        {
            get => Player?.VideoObjectTracker?.ActiveToolType == VideoObjectTrackerToolType.Move;
            protected set { } //Do nothing
        }

        protected override void OnClick() => Player?.VideoObjectTracker?.ActivateTool(VideoObjectTrackerToolType.Move);

        protected override void OnUpdate()
        {
            base.OnUpdate();

            var tracker = Player?.VideoObjectTracker;
            // Disabled with no player or tracker, outside user mode, or with zero active tracker
            // objects.
            Enabled = tracker != null && tracker.IsUserMode && tracker.ActiveTrackerObjectCount > 0;
        }
    }
}
