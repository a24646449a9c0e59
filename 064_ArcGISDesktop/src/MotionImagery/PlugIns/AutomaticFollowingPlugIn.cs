using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.MotionImagery;

namespace ArcGIS.Desktop.MotionImagery.PlugIns
{
	/// <summary>
	/// The map follows the platform of the video; it needs a valid location.
	/// </summary>
	internal class AutomaticFollowingPlugIn : PlugIn<KLVPlayerInternal>
	{
		public AutomaticFollowingPlugIn(KLVPlayerInternal player) : base(player)
		{
		}

		public override bool IsEnabled => _player.IsLocationValid;

		internal override Task ClickAsync(object args = null) => _player.EnableAutomaticFollowingAsync(IsChecked);

		/// <summary>
		/// Stops the following when it is on, as the player closes.
		/// </summary>
		internal Task DisableAutomaticFollowingAsync()
		{
			if (!IsChecked) { return Task.CompletedTask; }
			IsChecked = false;
			return _player.EnableAutomaticFollowingAsync(false);
		}
	}
}
