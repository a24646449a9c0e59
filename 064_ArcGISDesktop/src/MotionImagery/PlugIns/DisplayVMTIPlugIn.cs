using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.MotionImagery;

namespace ArcGIS.Desktop.MotionImagery.PlugIns
{
	/// <summary>
	/// Shows the VMTI targets of the stream over the video; the state is what the player reached.
	/// </summary>
	internal class DisplayVMTIPlugIn : PlugIn<KLVPlayerInternal>
	{
		public DisplayVMTIPlugIn(KLVPlayerInternal player) : base(player)
		{
		}

		public override bool IsEnabled => _player.HasKLV;

		internal override async Task ClickAsync(object args = null) => IsChecked = await _player.EnableDisplayVMTIAsync(IsChecked);
	}
}
