/*
 * Ribbon button that shows the metadata viewer dock pane; it is enabled only when a player exists
 * and has KLV.
 */
using ArcGIS.Desktop.Internal.MotionImagery;
using ArcGIS.Desktop.Internal.MotionImagery.MetadataViewer;

namespace ArcGIS.Desktop.MotionImagery.Ribbon
{
    internal sealed class OpenMetadataViewerDockPaneButton : PlayerRibbonButtonBase<VideoPlayerInternal>
    {
        protected override void OnClick() => MetadataViewerDockPaneViewModel.Show();
        
        protected override void OnUpdate() => Enabled = Player?.HasKLV ?? false;
    }
}
