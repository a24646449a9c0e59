using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.MotionImagery;

namespace ArcGIS.Desktop.MotionImagery.PlugIns
{
	/// <summary>
	/// Zooms the map to the frame outline of the current video frame.
	/// </summary>
	internal class ZoomToFramePlugIn : PlugIn<KLVPlayerInternal>
	{
		public ZoomToFramePlugIn(KLVPlayerInternal player) : base(player)
		{
		}

		public override bool IsEnabled => _player.IsFrameOutlineValid;

		internal override Task ClickAsync(object args = null) => _player.ZoomToAsync(MotionImageryEnvelope.Frame);
	}
}
