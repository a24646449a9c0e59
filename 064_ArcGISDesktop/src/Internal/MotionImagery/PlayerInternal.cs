using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.MotionImagery;

namespace ArcGIS.Desktop.Internal.MotionImagery
{
	/// <summary>
	/// Managed side of one native player: it finds the player service, creates the native player for
	/// a video of a map, opens its source (buffered or live) and hands playback calls on to it. The
	/// derived players (KLV, video) add what their receivers report. Times of the native player are
	/// counted in 100-nanosecond units, as TimeSpan ticks.
	/// </summary>
	public abstract class PlayerInternal : PropertyChangedBase
	{
		#region Constructors

		protected PlayerInternal(string mapURI, StandaloneVideo video, CIMGenericView cimView)
		{
			_mapURI = mapURI;
			_cimView = cimView;
			Video = video;
		}

		#endregion Constructors

		#region Properties

		public StandaloneVideo Video { get; }

		public string VideoURI => Video?.URI;

		public int PlayerID => _playerID;

		public bool IsNativePlayerCreated => _player != null;

		/// <summary>
		/// Set once UninitializePlayer begins; an initialization still running then keeps nothing.
		/// </summary>
		public bool IsClosing { get; private set; }

		public bool IsLive => Read(p => p.IsLive);

		public bool HasKLV => Read(p => p.HasKLV);

		public bool HasVideo => Read(p => p.HasVideo);

		public bool CanSeek => Read(p => p.CanSeek);

		public double Rate
		{
			get => Read(p => p.Rate);
			set
			{
				if (_player is not { } player) { return; }
				try { player.Rate = value; }
				catch (COMException) { return; }
				NotifyPropertyChanged();
			}
		}

		public PlaybackState PlaybackState => Read(p => p.PlaybackState, PlaybackState.STOPPED);

		public TimeSpan ElapsedTime { get; private set; }

		/// <summary>
		/// Null until the native player reports the times of its source.
		/// </summary>
		public TimeSpan? StartTime { get; private set; }

		public TimeSpan? EndTime { get; private set; }

		/// <summary>
		/// The map views that show the video's map.
		/// </summary>
		public IEnumerable<MapViewInternal> MapViews =>
			Video?.Map is { } map && MotionImageryModule.InternalMappingModule?.GetMapViews(map) is { } views
				? views : Enumerable.Empty<MapViewInternal>();

		public MapViewInternal FirstMapView => MapViews.FirstOrDefault();

		#endregion Properties

		#region Methods

		protected abstract IPlayerService FindPlayerService();

		/// <summary>
		/// Finds the player service; InitializePlayer then creates the native player through it.
		/// </summary>
		public Task Initialize() => BackgroundTask.Run(() => { _playerService ??= FindPlayerService(); }, BackgroundProgressor.None);

		/// <summary>
		/// Creates the native player, opens the video's source and checks that it holds what the
		/// player needs. False when any step fails or the player was closed meanwhile.
		/// </summary>
		public async Task<bool> InitializePlayer()
		{
			if (_playerService is not { } service || VideoURI is not { } videoURI || IsClosing) { return false; }
			try
			{
				_playerID = service.NextUniquePlayerID;
				_player = service.CreatePlayer(_playerID);
				_player.SetInitialState(Project.Current.GetID(), _mapURI, videoURI);
				bool opened = IsLiveSource(_player) ? await OpenLiveStreamPlayerAsync() : OpenBufferedPlayer();
				if (!opened || IsClosing || !HasRequiredData()) { return false; }
				_isDatasetLoaded = true;
				return await FinishInitializing();
			}
			catch (COMException) { return false; }
		}

		/// <summary>
		/// Takes the source's times once it is open; the derived players attach their handlers.
		/// </summary>
		protected virtual Task<bool> FinishInitializing()
		{
			if (_player is not { } player) { return Task.FromResult(false); }
			UpdateTime(player.TimeInfo, GetType());
			return Task.FromResult(true);
		}

		/// <summary>
		/// False when the open source lacks what the player shows; the base needs nothing more.
		/// </summary>
		protected virtual bool HasRequiredData() => true;

		/// <summary>
		/// Called when a property of the video's dataset changes: false while there is no loaded
		/// dataset to refresh.
		/// </summary>
		protected virtual Task<bool> DatasetPropertyChanged() => Task.FromResult(_player != null && _isDatasetLoaded && !IsClosing);

		protected virtual bool OpenBufferedPlayer()
			=> _player is { } player && player.GetSourceAndScheme(out string source, out _) && player.Open(source);

		/// <summary>
		/// A live source may need the user's credentials: the pane adds them to the source first.
		/// </summary>
		protected virtual Task<bool> OpenLiveStreamPlayerAsync() => BackgroundTask.Run(() =>
		{
			if (_player is not { } player || !player.GetSourceAndScheme(out string source, out _)) { return false; }
			if (_playerPane is { } pane && !pane.TryAddUserInfo(Video, ref source)) { return false; }
			return player.Open(source);
		}, BackgroundProgressor.None);

		/// <summary>
		/// Stops and closes the native player and hands it back to the service.
		/// </summary>
		public virtual Task UninitializePlayer()
		{
			IsClosing = true;
			_isDatasetLoaded = false;
			var player = _player;
			_player = null;
			if (player is null) { return Task.CompletedTask; }
			return BackgroundTask.Run(() =>
			{
				try
				{
					player.Stop();
					player.Close();
				}
				catch (COMException) { }
				_playerService?.ShutdownPlayer(player);
			}, BackgroundProgressor.None);
		}

		public void Play() => Call(p => p.Play());

		public void Pause() => Call(p => p.Pause());

		public void Stop() => Call(p => p.Stop());

		public void StepForward() => Call(p => p.StepForward());

		public void StepBackward() => Call(p => p.StepBackward());

		public void Seek(TimeSpan time, SeekType type) => Call(p => p.Seek(time.Ticks, type, false));

		/// <summary>
		/// Takes the times a receiver reports; source names the player class whose receiver sent
		/// them.
		/// </summary>
		protected void UpdateTime(TimeInfo time, Type source)
		{
			ElapsedTime = TimeSpan.FromTicks(time.ElapsedTime);
			StartTime = TimeSpan.FromTicks(time.StartTime);
			EndTime = TimeSpan.FromTicks(time.EndTime);
			NotifyPropertyChanged(nameof(ElapsedTime));
		}

		/// <summary>
		/// Sources that are streamed: the stream schemes, and http(s) playlists (HLS, DASH).
		/// </summary>
		internal static bool IsLiveSource(string source, string scheme)
		{
			if (scheme is null) { return false; }
			if (scheme.Equals("udp", StringComparison.OrdinalIgnoreCase) ||
				scheme.Equals("rtp", StringComparison.OrdinalIgnoreCase) ||
				scheme.Equals("rtmp", StringComparison.OrdinalIgnoreCase) ||
				scheme.Equals("rtsp", StringComparison.OrdinalIgnoreCase)) { return true; }
			if (scheme.Equals("http", StringComparison.OrdinalIgnoreCase) ||
				scheme.Equals("https", StringComparison.OrdinalIgnoreCase))
			{
				var ext = System.IO.Path.GetExtension(new Uri(source).AbsolutePath);
				return ext.Equals(".m3u8", StringComparison.OrdinalIgnoreCase) || ext.Equals(".mpd", StringComparison.OrdinalIgnoreCase);
			}
			return false;
		}

		private static bool IsLiveSource(IPlayer player) => player.GetSourceAndScheme(out string source, out string scheme) && IsLiveSource(source, scheme);

		private T Read<T>(Func<IPlayer, T> read, T fallback = default)
		{
			if (_player is not { } player) { return fallback; }
			try { return read(player); }
			catch (COMException) { return fallback; }
		}

		private void Call(Action<IPlayer> call)
		{
			if (_player is not { } player) { return; }
			try { call(player); }
			catch (COMException) { }
		}

		#endregion Methods

		#region Protected Data Members

		protected readonly string _mapURI;
		protected readonly CIMGenericView _cimView;
		protected IPlayerService _playerService;
		protected IPlayer _player;
		protected int _playerID;
		protected IPlayerPane _playerPane;
		protected bool _isDatasetLoaded;

		#endregion Protected Data Members
	}
}
