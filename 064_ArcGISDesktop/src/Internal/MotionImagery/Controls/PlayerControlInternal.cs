using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.MotionImagery.Controls
{
	/// <summary>
	/// Base of the player controls. When its data context changes the control asks the derived
	/// control for the pane's player (GetPlayer) and, once there is one, has it initialized
	/// (InitializePlayer), which sets whether the native player was created and its id.
	/// </summary>
	public abstract class PlayerControlInternal : UserControl
	{
		protected PlayerInternal _player;
		protected bool _isPlayerCreated;

		protected PlayerControlInternal()
		{
			DataContextChanged += OnDataContextChanged;
		}

		/// <summary>The id of the native player shown, set once it is created.</summary>
		public int PlayerID { get; protected set; }

		/// <summary>Returns the player of the data context, or null while there is none.</summary>
		protected abstract Task<PlayerInternal> GetPlayer();

		/// <summary>Initializes <see cref="_player"/>.</summary>
		protected abstract Task InitializePlayer();

		private async void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			try
			{
				var player = await GetPlayer();
				if (player == null || ReferenceEquals(player, _player))
					return;
				_player = player;
				_isPlayerCreated = false;
				await InitializePlayer();
			}
			catch (OperationCanceledException)
			{
				// The pane closed before its player was ready.
			}
		}
	}
}
