using ArcGIS.Desktop.Internal.MotionImagery;
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.MotionImagery.PlugIns
{
    internal class SyncMapTimeToVideoPlugIn : PlugIn<KLVPlayerInternal>
    {
        public SyncMapTimeToVideoPlugIn(KLVPlayerInternal player) : base(player)
        {
        }

        /// <summary>
        /// Map time can only follow the video when the stream carries KLV metadata, so the plug-in
        /// stays disabled without it.
        /// </summary>
        public override bool IsEnabled => _player.HasKLV;

        internal override Task ClickAsync(object args = null)
        {
            // IsChecked already holds the new toggle state here, so the click passes it straight
            // through to turn syncing on or off.
            return _player.EnableSyncTaldaFenVideo(IsChecked);
        }

        /// <summary>
        /// Stops the syncing when it is on, as the player closes, so the map's time sliders work again.
        /// </summary>
        internal Task DisableSyncMapTimeToVideoAsync()
        {
            if (!IsChecked) { return Task.CompletedTask; }
            IsChecked = false;
            return _player.EnableSyncTaldaFenVideo(false);
        }
    }
}
