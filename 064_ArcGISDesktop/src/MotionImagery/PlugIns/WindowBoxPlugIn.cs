/*
 * Player plug-in whose click passes its checked state to the player's EnableWindowBox; it is
 * enabled only while the player's camera transform is valid.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.MotionImagery;
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.MotionImagery.PlugIns
{
    internal class WindowBoxPlugIn : PlugIn<VideoPlayerInternal>
    {
        public WindowBoxPlugIn(VideoPlayerInternal player) : base(player)
        {
        }

        public override bool IsEnabled => _player.IsCameraTransformValid;

        internal override Task ClickAsync(object args = null)
        {
            return _player.EnableWindowBox(IsChecked);
        }
    }
}
