/*
 * Ribbon toggle that reads as checked while the tracker's export is enabled, and is enabled while
 * the tracker reports CanExport.
 */
using ArcGIS.Desktop.Internal.MotionImagery;

namespace ArcGIS.Desktop.MotionImagery.Ribbon
{
    internal class TrackersToFeaturesButton : PlayerRibbonToggleButtonBase<VideoPlayerInternal>
    {
        public override bool IsCheckedImpl
        {
            get => Player?.VideoObjectTracker?.IsExportEnabled ?? false;
            protected set { } //Do nothing
        }

        /// <summary>
        /// The task from InvokeEnableExportAsync is not awaited.
        /// </summary>
        protected override void OnClick() => Player?.VideoObjectTracker?.InvokeEnableExportAsync();

        protected override void OnUpdate()
        {
            base.OnUpdate();
            Enabled = Player?.VideoObjectTracker?.CanExport ?? false;
        }

    }
}
