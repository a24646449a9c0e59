using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.MotionImagery;

namespace ArcGIS.Desktop.MotionImagery.PlugIns
{
	/// <summary>
	/// Zooms the map to the frame and the platform together.
	/// </summary>
	internal class ZoomToVideoPlugIn : PlugIn<KLVPlayerInternal>
	{
		public ZoomToVideoPlugIn(KLVPlayerInternal player) : base(player)
		{
		}

		public override bool IsEnabled => _player.IsLocationValid;

		internal override Task ClickAsync(object args = null) => _player.ZoomToAsync(MotionImageryEnvelope.All);
	}
}
