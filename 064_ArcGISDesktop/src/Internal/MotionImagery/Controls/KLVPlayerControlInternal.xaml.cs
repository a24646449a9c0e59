/*
 * Player control that gets its KLV player from the pane view model and copies selected metadata
 * rows to the clipboard. GetPlayer waits for the view model's view state before handing out the
 * player. InitializePlayer then initializes that player and records its native-creation flag and
 * ID.
 */
using ArcGIS.Desktop.MotionImagery;
using ArcGIS.Desktop.Internal.MotionImagery.MetadataViewer;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Internal.MotionImagery.Controls
{
	public partial class KLVPlayerControlInternal : PlayerControlInternal
	{
		public KLVPlayerControlInternal()
		{
			InitializeComponent();
		}

		protected override async Task<PlayerInternal> GetPlayer()
		{
			var data = DataContext;
			// Without the expected view model there is no player, so null is returned.
			if (data is not KLVPlayerPaneViewModel playerVM)
				return null;

			await playerVM.WaitForViewState();
			// A cancelled initialization is reported as an exception rather than a null player.
			if (playerVM.IsInitializationCancelled)
			{
				throw new OperationCanceledException("KLVPlayerPaneViewModel initialization cancelled");
			}

			return playerVM.Player;
		}

		protected override async Task InitializePlayer()
		{
			if (_player is not KLVPlayerInternal)
				throw new InvalidCastException();

			await _player.Initialize();
			if (await _player.InitializePlayer())
			{
				// State is copied only when initialization succeeded and the player is not
				// closing.
				if (!_player.IsClosing)
				{
					_isPlayerCreated = _player.IsNativePlayerCreated;
					PlayerID = _player.PlayerID;
				}
			}
		}

		private void OnCopy(object sender, RoutedEventArgs e)
		{
			var records = MetadataRecords.SelectedItems.Cast<MetadataRecord>().ToList();
			if (records.Count < 1)
				return;

			var sb = new StringBuilder();
			foreach (var record in records)
			{
				// Each selected row becomes one newline-terminated "Key: Value" line, so two rows
				// give two lines.
				sb.Append($"{record.Key}: {record.Value}\n");
			}
			
			Clipboard.SetText(sb.ToString());
		}
	}
}
