using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.MotionImagery;

namespace ArcGIS.Desktop.MotionImagery.PlugIns
{
	/// <summary>
	/// A command of one player (its ribbon and quick launch buttons act through it): IsEnabled says
	/// whether the player can do it now, IsChecked holds a toggle's state, ClickAsync does it. The
	/// export plug-ins report through DisplayNotification.
	/// </summary>
	internal abstract class PlugIn<TPlayer> : PropertyChangedBase, IPlayerPlugIn where TPlayer : PlayerInternal
	{
		protected readonly TPlayer _player;
		private bool _isChecked;

		protected PlugIn(TPlayer player)
		{
			_player = player;
		}

		public virtual bool IsEnabled => _player != null;

		public bool IsChecked
		{
			get => _isChecked;
			set => SetProperty(ref _isChecked, value);
		}

		/// <summary>
		/// For a toggle IsChecked already holds the state asked for when this runs.
		/// </summary>
		internal virtual Task ClickAsync(object args = null) => Task.CompletedTask;

		Task IPlayerPlugIn.ClickAsync(object args) => ClickAsync(args);

		internal void DisplayNotification(Notification notification, Notification.SeverityLevel severity)
		{
			notification.Severity = severity;
			if (string.IsNullOrEmpty(notification.Title))
				notification.Title = _player?.Video?.Name;
			FrameworkApplication.AddNotification(notification);
		}
	}

	/// <summary>
	/// What the buttons see of a plug-in, whatever its player.
	/// </summary>
	internal interface IPlayerPlugIn
	{
		bool IsEnabled { get; }

		bool IsChecked { get; set; }

		Task ClickAsync(object args = null);
	}
}
