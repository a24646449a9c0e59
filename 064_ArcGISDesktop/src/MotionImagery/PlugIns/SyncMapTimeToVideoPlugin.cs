using ArcGIS.Desktop.Internal.MotionImagery;
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.MotionImagery.PlugIns
{
    internal class SyncMapTimeToVideoPlugin : PlugIn<KLVPlayerInternal>
    {
        public SyncMapTimeToVideoPlugin(KLVPlayerInternal player) : base(player)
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
    }
}
