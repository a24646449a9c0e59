using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.MotionImagery;

namespace ArcGIS.Desktop.MotionImagery.PlugIns
{
	/// <summary>
	/// Writes the metadata of the stream to features while it plays. The state is what the player reached (a canceled dialog leaves it off); the native
	/// export reports its warnings through this plug-in.
	/// </summary>
	internal class MetadataToFeaturesPlugIn : PlugIn<KLVPlayerInternal>, IMotionImageryEventHandler
	{
		public MetadataToFeaturesPlugIn(KLVPlayerInternal player) : base(player)
		{
		}

		public override bool IsEnabled => _player.HasKLV;

		internal override async Task ClickAsync(object args = null) => IsChecked = await _player.EnableMetadataToFeaturesAsync(IsChecked);

		/// <summary>
		/// Ends an export still running, as the player closes.
		/// </summary>
		internal async Task FinalizeAsync()
		{
			if (IsChecked) { IsChecked = await _player.EnableMetadataToFeaturesAsync(false); }
		}

		void IMotionImageryEventHandler.OnWarning(int code)
			=> DisplayNotification(new Notification { Message = string.Format("0x{0:X8}", code) }, Notification.SeverityLevel.Warning);

		int IMotionImageryEventHandler.OnMessage(int code) => 0;
	}
}
