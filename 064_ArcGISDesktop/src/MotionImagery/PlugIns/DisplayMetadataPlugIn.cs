using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.MotionImagery;

namespace ArcGIS.Desktop.MotionImagery.PlugIns
{
	/// <summary>
	/// Shows the metadata of the stream over the video.
	/// </summary>
	internal class DisplayMetadataPlugIn : PlugIn<KLVPlayerInternal>
	{
		public DisplayMetadataPlugIn(KLVPlayerInternal player) : base(player)
		{
		}

		public override bool IsEnabled => _player.HasKLV;

		internal override Task ClickAsync(object args = null) => _player.EnableDisplayMetadataAsync(IsChecked);
	}
}
