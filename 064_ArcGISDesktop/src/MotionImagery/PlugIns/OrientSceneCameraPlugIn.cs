using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.MotionImagery;

namespace ArcGIS.Desktop.MotionImagery.PlugIns
{
	/// <summary>
	/// Orients the scene camera to the sensor's view; it needs a valid camera transform.
	/// </summary>
	internal class OrientSceneCameraPlugIn : PlugIn<KLVPlayerInternal>
	{
		public OrientSceneCameraPlugIn(KLVPlayerInternal player) : base(player)
		{
		}

		public override bool IsEnabled => _player.IsCameraTransformValid;

		internal override Task ClickAsync(object args = null) => _player.ZoomToAsync(MotionImageryEnvelope.Scene);
	}
}
