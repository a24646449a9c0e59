using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.MotionImagery;

namespace ArcGIS.Desktop.MotionImagery.PlugIns
{
	/// <summary>
	/// Writes the metadata of the stream to a CSV file while it plays. The state is what the player reached (a canceled dialog leaves it off); the native
	/// export reports its warnings through this plug-in.
	/// </summary>
	internal class MetadataToCSVPlugIn : PlugIn<KLVPlayerInternal>, IMotionImageryEventHandler
	{
		public MetadataToCSVPlugIn(KLVPlayerInternal player) : base(player)
		{
		}

		public override bool IsEnabled => _player.HasKLV;

		internal override async Task ClickAsync(object args = null) => IsChecked = await _player.EnableMetadataToCSVAsync(IsChecked);

		/// <summary>
		/// Ends an export still running, as the player closes.
		/// </summary>
		internal async Task FinalizeAsync()
		{
			if (IsChecked) { IsChecked = await _player.EnableMetadataToCSVAsync(false); }
		}

		void IMotionImageryEventHandler.OnWarning(int code)
			=> DisplayNotification(new Notification { Message = string.Format("0x{0:X8}", code) }, Notification.SeverityLevel.Warning);

		int IMotionImageryEventHandler.OnMessage(int code) => 0;
	}
}
