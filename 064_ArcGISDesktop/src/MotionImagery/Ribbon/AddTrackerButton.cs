/*
 * Ribbon toggle that switches the player's object tracker to its Add tool. It reads as checked
 * while Add is the active tool and is enabled only in user mode.
 */
using ArcGIS.Desktop.Internal.MotionImagery;
using ArcGIS.Desktop.Internal.MotionImagery.ObjectTracking;

namespace ArcGIS.Desktop.MotionImagery.Ribbon
{
    internal class AddTrackerButton : PlayerRibbonToggleButtonBase<VideoPlayerInternal>
    {
        public override bool IsCheckedImpl
        {
            get => Player?.VideoObjectTracker?.ActiveToolType == VideoObjectTrackerToolType.Add;
            // Assignments are ignored; the checked state always comes from the tracker.
            protected set { } //Do nothing
        }

        protected override void OnClick() => Player?.VideoObjectTracker?.ActivateTool(VideoObjectTrackerToolType.Add);

        protected override void OnUpdate()
        {
            base.OnUpdate();
            Enabled = Player?.VideoObjectTracker?.IsUserMode ?? false;
        }
    }
}
