/*
 * Ribbon toggle that asks the player's object tracker to activate. It reads as checked while the
 * tracker is active and is enabled only when the tracker has a model.
 */
using ArcGIS.Desktop.Internal.MotionImagery;

namespace ArcGIS.Desktop.MotionImagery.Ribbon
{
    internal class ActivateObjectTrackingButton : PlayerRibbonToggleButtonBase<VideoPlayerInternal>
    {
        public override bool IsCheckedImpl
        {
            get => Player?.VideoObjectTracker?.IsActive ?? false;
            // Assignments are ignored because the checked state is always read from the tracker.
            protected set { } //Do nothing
        }

        protected override void OnClick() => Player?.VideoObjectTracker?.InvokeActivate();

        protected override void OnUpdate()
        {
            base.OnUpdate();
            Enabled = Player?.VideoObjectTracker?.HasModel ?? false;
        }
    }
}
