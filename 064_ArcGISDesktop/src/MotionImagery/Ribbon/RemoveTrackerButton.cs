/*
 * Ribbon toggle that switches the player's object tracker to its Remove tool. It reads as checked
 * while Remove is the active tool.
 */
using ArcGIS.Desktop.Internal.MotionImagery;
using ArcGIS.Desktop.Internal.MotionImagery.ObjectTracking;

namespace ArcGIS.Desktop.MotionImagery.Ribbon
{
    internal class RemoveTrackerButton : PlayerRibbonToggleButtonBase<VideoPlayerInternal>
    {
        public override bool IsCheckedImpl
        {
            get => Player?.VideoObjectTracker?.ActiveToolType == VideoObjectTrackerToolType.Remove;
            protected set { } //Do nothing
        }

        protected override void OnClick() => Player?.VideoObjectTracker?.ActivateTool(VideoObjectTrackerToolType.Remove);


        protected override void OnUpdate()
        {
            base.OnUpdate();

            var tracker = Player?.VideoObjectTracker;
            // Disabled with no player or tracker, outside user mode, or when the active tracker
            // object count is zero.
            Enabled = tracker != null && tracker.IsUserMode && tracker.ActiveTrackerObjectCount > 0;
        }
    }
}
