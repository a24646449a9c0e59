/*
 * Plays a video whose stream carries KLV metadata and links it to maps, exports and display
 * options. Initialization goes through FinishInitializing, which starts map setup, applies VMTI
 * settings and, only if map setup succeeds, subscribes to workspace and video events.
 * UninitializePlayer removes those handlers and shuts down following, time sync and the export
 * plug-ins before the base teardown. The native player calls back through the IKLVReceiver
 * methods, which update a validity bit set, the current and initial timestamps and the principal
 * stream index. The validity properties, Seek and the log entry read that state back. Many native
 * calls run on BackgroundTask or QueuedTask and catch COMException, returning quietly when the
 * call fails.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.MotionImagery.Events;
using ArcGIS.Desktop.Internal.MotionImagery.ExportDialogs;
using ArcGIS.Desktop.Internal.MotionImagery.LocalResources;
using ArcGIS.Desktop.Internal.MotionImagery.PropertyPages.FMV;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.MotionImagery.PlugIns;
using ArcGIS.Core.Threading.Tasks;
using System.Linq;
using EventLog = ArcGIS.Desktop.Framework.Utilities.EventLog;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.MotionImagery
{
	/// <summary>
	/// Implements IKLVReceiver so the native player can call back with metadata, published JSON,
	/// terrain warnings and following state. The base _player field is cast to IKLVPlayer wherever
	/// KLV features are needed, and most such calls are skipped when the cast yields null.
	/// </summary>
	public class KLVPlayerInternal : PlayerInternal, IKLVReceiver
	{
		#region Constructors

		/// <summary>
		/// Runs once, before the type is first used. If a saved metadata refresh period is stored
		/// as an int and a KLV player service is registered, the value is pushed to that service.
		/// An ArgumentException is ignored, so a rejected setting does not stop the type from
		/// loading.
		/// </summary>
		static KLVPlayerInternal()
		{
			const string key = Constants.Key_MetadataRefreshPeriod;
			if (Properties.Settings.Default[key] is int value &&
				ServiceManager.Find<IKLVPlayerService>() is { } service)
			{
				try { service.SetMetadataProperties(value); }
				catch (ArgumentException) { }
			}
		}

		public KLVPlayerInternal(string mapURI, StandaloneVideo video, CIMGenericView cimView) : base(mapURI, video, cimView)
		{

		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// The base uses this to get its service. It yields null when no KLV player service is
		/// registered or the service is not an IPlayerService.
		/// </summary>
		protected override IPlayerService FindPlayerService() => ServiceManager.Find<IKLVPlayerService>() as IPlayerService;

		/// <summary>
		/// After the base reloads the dataset, a live stream resumes playing and any other source
		/// steps forward one frame. A false from the base returns before playback is touched.
		/// </summary>
		protected override async Task<bool> DatasetPropertyChanged()
		{
			if (!await base.DatasetPropertyChanged()) { return false; }
			if (IsLive) { Play(); } else { StepForward(); }
			return true;
		}

		protected override async Task<bool> FinishInitializing()
		{
			if (!await base.FinishInitializing()) { return false; }
			// Map setup is started here but awaited only after the VMTI update, so the two run
			// concurrently.
			var initializeMapProperties = InitializeMapPropertiesAsync();
			await UpdateVMTIPropertiesAsync(FMVWorkspace.GetProperty<int>(_mapURI, Constants.Key_VMTIVideoDisplayAttribute));
			// Handlers are attached only after map setup succeeds, so a failed initialization
			// leaves no workspace or video subscription behind.
			if (!await initializeMapProperties) { return false; }
			FMVWorkspace.Updated += OnFMVWorkspaceUpdated;
			Video.PropertyChanged += OnVideoPropertyChanged;
			(PlayerPane as ArcGIS.Desktop.MotionImagery.KLVPlayerPaneViewModel)?.OnModelLoaded();
			return true;
		}

		/// <summary>
		/// If there is no KLV, the user sees an error box and the pane is closed. The return value
		/// tells the base whether initialization may continue.
		/// </summary>
		protected override bool HasRequiredData()
		{
			if (!HasKLV)
			{
				DialogManager.ShowMessageBox(
					ExceptionAndWarningRes.PlayerError_Initialization_Message_RequiredDataMissing_KLV,
					ExceptionAndWarningRes.PlayerError_Initialization_Title, MessageBoxButton.OK, MessageBoxImage.Error);
				(PlayerPane as ArcGIS.Desktop.Framework.Contracts.Pane)?.Close();
			}
			return HasKLV;
		}

		/// <summary>
		/// Detaches the handlers this class attached; the viewer handler may already be gone. It
		/// then stops following and map-time sync and finalizes the three export plug-ins before
		/// the base releases the player. Reading each plug-in property creates the plug-in if it
		/// was never used, so every one of these calls runs.
		/// </summary>
		public override async Task UninitializePlayer()
		{
			if (Video is { } video) { video.PropertyChanged -= OnVideoPropertyChanged; }
			if (FirstMapView is { } view) { view.ViewerInitialized -= OnMapViewerInitialized; }
			FMVWorkspace.Updated -= OnFMVWorkspaceUpdated;
			await AutomaticFollowingPlugIn.DisableAutomaticFollowingAsync();
			await SyncMapTimeToVideoPlugIn.DisableSyncMapTimeToVideoAsync();
			await MetadataToCSVPlugIn.FinalizeAsync();
			await MetadataToFeaturesPlugIn.FinalizeAsync();
			await VMTIToFeaturesPlugIn.FinalizeAsync();
			await base.UninitializePlayer();
		}

		#endregion Methods

		#region Properties

		/// <summary>
		/// Stored in the base's untyped pane field. The getter yields null when the stored pane is
		/// not an IKLVPlayerPane.
		/// </summary>
		public IKLVPlayerPane? PlayerPane
		{
			get => _playerPane as IKLVPlayerPane;
			set => _playerPane = value;
		}

		public bool IsKLVPublishingEnabled
		{
			get
			{
				// Any exception from the native player reads as disabled, and so does a missing
				// IKLVPlayer.
				try { return (_player as IKLVPlayer)?.IsKLVPublishingEnabled == true; }
				catch { return false; }
			}
			set
			{
				if (_player as IKLVPlayer is { } klvPlayer) { klvPlayer.IsKLVPublishingEnabled = value; }
				// Change notification is raised even when there is no KLV player; bindings then
				// re-read the getter, which returns false.
				NotifyPropertyChanged();
			}
		}

		/// <summary>
		/// _psValidity is the bit set from the last metadata received. Bit 2 alone marks the camera
		/// transform, bits 2–3 any transform, bits 1–4 a frame outline, and any set bit a location.
		/// For example, 0b01000 makes IsTransformValid and IsFrameOutlineValid true and
		/// IsCameraTransformValid false.
		/// </summary>
		public bool IsCameraTransformValid => (_psValidity & 0b00100) != 0;

		public bool IsTransformValid => (_psValidity & 0b01100) != 0;

		public bool IsFrameOutlineValid => (_psValidity & 0b11110) != 0;

		/// <summary>
		/// A value with only bit 0 set, 0b00001, makes this property true and the other three
		/// false.
		/// </summary>
		public bool IsLocationValid => _psValidity != 0;

		public DateTime? CurrentTimeStamp
		{
			get => _timestamp;
			set
			{
				// When the value changes and no initial timestamp exists yet, the new value also
				// becomes InitialTimeStamp, the reference Seek measures from. Setting null leaves
				// it null, and both open methods reset it, so each reopened source starts a new
				// reference.
				if (SetProperty(ref _timestamp, value))
				{
					if (InitialTimeStamp is not { }) { InitialTimeStamp = value; NotifyPropertyChanged(nameof(InitialTimeStamp)); }
				}
			}
		}

		public DateTime? InitialTimeStamp { get; private set; }

		#endregion Properties

		#region Events

		/// <summary>
		/// Raised with the new principal stream index, or with null when the native side reports
		/// -2.
		/// </summary>
		public event EventHandler<int?>? PrincipalMetadataStreamChanged;

		/// <summary>
		/// Raised once per metadata callback, after UpdateTime, carrying the elapsed time.
		/// </summary>
		public event EventHandler<KLVReceivedEventArgs>? KLVReceived;
		/// <summary>
		/// Raised with the parsed JSON from Publish; malformed JSON raises nothing.
		/// </summary>
		public event EventHandler<JsonDocument>? KLVPublished;

		#endregion Events

		#region Event Handlers

		/// <summary>
		/// Pushes the map's platform-label setting to the player each time the viewer initializes.
		/// It unsubscribes once the view is initialized and has a native viewer, so later raises do
		/// nothing. InitializeMapPropertiesAsync may also call it directly.
		/// </summary>
		private void OnMapViewerInitialized(object? sender, EventArgs e)
		{
			if (sender is MapViewInternal viewInternal)
			{
				bool state = FMVWorkspace.GetProperty<bool>(viewInternal.Map.URI, Constants.Key_IsPlatformLabelDisplayed);
				// Not awaited; the update runs on a background task.
				_ = UpdateMapPropertiesAsync(UpdateMapPropertiesHint.MapViewerInitialized, isPlatformLabelVisible: state);
				if (viewInternal.IsInitialized && viewInternal.IsNativeViewerCreated)
				{
					viewInternal.ViewerInitialized -= OnMapViewerInitialized;
				}
			}
		}

		/// <summary>
		/// Handles at most one kind of change per event, checked in order: a time-sync frequency
		/// goes to the player, a platform-label flag refreshes the map graphics, and a VMTI display
		/// marker for this video's map reapplies VMTI settings. If the frequency is found but there
		/// is no KLV player, control falls through to the later checks.
		/// </summary>
		protected virtual void OnFMVWorkspaceUpdated(object? sender, FMVWorkspaceUpdatedEventArgs e)
		{
			const string uri = Constants.Key_TimeSyncUpdateFrequency;
			if (e.TryGetUpdatedValue(Video?.Map?.URI, uri, out int value))
			{
				if (_player as IKLVPlayer is { } klvPlayer)
				{
					klvPlayer.TimeSyncUpdateFrequency = value;
					return;
				}
			}
			string isPlatformLabelDisplayed = Constants.Key_IsPlatformLabelDisplayed;
			if (e.TryGetUpdatedValue(Video?.Map?.URI, isPlatformLabelDisplayed, out bool isDisplayed))
			{
				_ = UpdateMapPropertiesAsync(UpdateMapPropertiesHint.VideoGraphicVisibilityChanged, isPlatformLabelVisible: isDisplayed);
				return;
			}
			if (e.MapURI == Video?.Map?.URI && e.Key == "VMTIDisplayPropertiesUpdated")
			{
				// Uses the workspace-wide attribute, whereas FinishInitializing reads the per-map
				// value.
				_ = UpdateVMTIPropertiesAsync(FMVWorkspace.VMTIVideoDisplayAttribute);
			}
		}

		/// <summary>
		/// Each relevant video property maps to one action: a channel update or a map refresh with
		/// a matching hint. The tasks are not awaited, so the handler returns at once; other
		/// property names are ignored.
		/// </summary>
		private void OnVideoPropertyChanged(object? sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(StandaloneVideo.SelectedKLVChannels))
			{
				_ = SetEnabledKLVChannelsAsync();
				return;
			}
			else if (e.PropertyName == nameof(StandaloneVideo.Name))
			{
				_ = UpdateMapPropertiesAsync(UpdateMapPropertiesHint.VideoNameChanged);
				return;
			}
			else if (e.PropertyName == nameof(StandaloneVideo.Color))
			{
				_ = UpdateMapPropertiesAsync(UpdateMapPropertiesHint.VideoColorChanged);
				return;
			}
			else if (e.PropertyName is nameof(Video.IsVisible) or
									   nameof(Video.IsFrameCenterGraphicVisible) or
									   nameof(Video.IsFrameOutlineGraphicVisible) or
									   nameof(Video.IsPlatformTrailGraphicVisible) or
									   nameof(Video.IsPlatformPositionGraphicVisible))
			{
				_ = UpdateMapPropertiesAsync(UpdateMapPropertiesHint.VideoGraphicVisibilityChanged);
			}
		}

		/// <summary>
		/// Called by the native player for each metadata update. Validity and the timestamp are
		/// stored before UpdateTime and KLVReceived, so handlers of that event read the new state.
		/// A missing precision timestamp clears CurrentTimeStamp and posts a warning notification
		/// on every such callback.
		/// </summary>
		void IKLVReceiver.Receive(TimeInfo time, PrincipalStreamInfo metadata)
		{
			// Timing is measured only when plug-in logging is on, and the stopwatch spans the
			// whole callback.
			var pluginLog = EventLog.ShouldLog(EventLog.EventType.PlugInMessage) ? Stopwatch.StartNew() : null;
			_psValidity = metadata.Validity;
			if (metadata.IsPrecisionTimeStampValid)
			{
				// PrecisionTimeStamp counts microseconds from DateTime.UnixEpoch; a value of
				// 1,500,000 lands 1.5 seconds after it.
				CurrentTimeStamp = DateTime.UnixEpoch.AddMicroseconds(metadata.PrecisionTimeStamp);
			}
			else
			{
				CurrentTimeStamp = default;
				var notification = new Notification()
				{
					Severity = Notification.SeverityLevel.Warning,
					Title = ExceptionAndWarningRes.MandatoryMetadataOmitted_Title,
					Message = ExceptionAndWarningRes.MandatoryMetadataOmitted_PrecisionTimeStamp,
					ImageSource = Application.Current.Resources["GenericWarning32"] as System.Windows.Media.ImageSource
				};
				FrameworkApplication.AddNotification(notification);
			}
			UpdateTime(time, typeof(KLVPlayerInternal));
			KLVReceived?.Invoke(this, new KLVReceivedEventArgs(ElapsedTime));
			// An index of zero or above names a newly identified principal stream, which is
			// stored, announced by event and shown in a notification. -2 clears the index, and -1
			// or any other negative leaves it unchanged.
			if (metadata.Index > -1)
			{
				_psIndex = metadata.Index;
				PrincipalMetadataStreamChanged?.Invoke(this, _psIndex);
				var notification = new Notification()
				{
					Severity = Notification.SeverityLevel.Information,
					Title = ExceptionAndWarningRes.PrincipalMetadataStreamIdentified_Title,
					Message = string.Format(ExceptionAndWarningRes.PrincipalMetadataStreamIdentified_Message, _psIndex, Video.Name),
					ImageSource = Application.Current.Resources["GenericInformation32"] as System.Windows.Media.ImageSource
				};
				FrameworkApplication.AddNotification(notification);
			}
			else if (metadata.Index == -2)
			{
				_psIndex = default;
				PrincipalMetadataStreamChanged?.Invoke(this, _psIndex);
			}
			// The log entry is written only after the dataset has loaded. elapsed is 0 if the
			// stopwatch was never started, for example when logging was switched on during the
			// callback.
			if (EventLog.ShouldLog(EventLog.EventType.PlugInMessage) && _isDatasetLoaded)
			{
				pluginLog?.Stop();
				uint elapsed = (uint?)pluginLog?.ElapsedMilliseconds ?? 0;
				// Logged as UNKNOWN while no principal stream is known.
				string id = _psIndex?.ToString() ?? "UNKNOWN";
				string attributes =
					$"PrincipalStream " +
					$"{nameof(Index)}=\"{id}\" " +
					$"{nameof(CanSeek)}=\"{CanSeek}\" " +
					$"{nameof(Rate)}=\"{Rate}\" " +
					$"{nameof(IsLocationValid)}=\"{IsLocationValid}\" " +
					$"{nameof(IsCameraTransformValid)}=\"{IsCameraTransformValid}\" " +
					$"{nameof(IsKLVPublishingEnabled)}=\"{IsKLVPublishingEnabled}\" " +
					$"{nameof(ElapsedTime)}=\"{ElapsedTime}\" " +
					$"{nameof(CurrentTimeStamp)}=\"{CurrentTimeStamp}\" ";
				EventLog.Write(EventLog.EventType.PlugInMessage, attributes, "MotionImagery.KLVPlayer.Receive", "", elapsed, false);
			}
		}

		/// <summary>
		/// The catch covers only JsonException, whether it comes from parsing or from a handler;
		/// other handler exceptions propagate to the native caller.
		/// </summary>
		void IKLVReceiver.Publish(string json)
		{
			try { KLVPublished?.Invoke(this, JsonDocument.Parse(json)); }
			catch (JsonException) { }
		}

		void IKLVReceiver.WarnBelowTerrain()
		{
			// Queued on the UI dispatcher without awaiting, so the notification and its image
			// resource are built on the UI thread whichever thread the native player calls from.
			Application.Current.Dispatcher.InvokeAsync(() =>
			{
				var notification = new Notification()
				{
					Title = ExceptionAndWarningRes.WarnBelowTerrain_Title,
					Message = ExceptionAndWarningRes.WarnBelowTerrain_Message,
					ImageSource = Application.Current.Resources["FMVFullMotionVideo32"] as System.Windows.Media.ImageSource
				};
				FrameworkApplication.AddNotification(notification);
			});
		}

		#endregion Event Handlers

		#region Async-Returning Functions

		/// <summary>
		/// Passes an empty selection when the video or its channel list is null, and ignores any
		/// exception.
		/// </summary>
		private Task SetEnabledKLVChannelsAsync() => BackgroundTask.Run(() =>
		{
			try { (_player as IKLVPlayer)?.SetEnabledKLVChannels(Video?.SelectedKLVChannels ?? []); }
			catch { }
		});

		/// <summary>
		/// Subscribes before checking whether the view is already initialized, so a viewer that
		/// finishes in between still raises the handler; if it already was, the handler is called
		/// directly. In test mode it reports success without touching views. With no map view it
		/// returns false, which makes FinishInitializing fail.
		/// </summary>
		private Task<bool> InitializeMapPropertiesAsync() => QueuedTask.Run(() =>
		{
			if (FrameworkApplication.TestMode) { return true; }
			if (FirstMapView is { } view)
			{
				view.ViewerInitialized += OnMapViewerInitialized;
				if (view.IsInitialized && view.IsNativeViewerCreated)
				{
					OnMapViewerInitialized(view, EventArgs.Empty);
				}
				return true;
			}
			return false;
		});

		private Task UpdateMapPropertiesAsync(UpdateMapPropertiesHint hint, bool? isPlatformLabelVisible = default) =>
			BackgroundTask.Run(() => UpdateMapProperties(hint, isPlatformLabelVisible));

		/// <summary>
		/// A null label flag falls back to the workspace-wide setting. COMException is ignored, and
		/// a missing KLV player returns at once.
		/// </summary>
		internal void UpdateMapProperties(UpdateMapPropertiesHint hint, bool? isPlatformLabelVisible = default)
		{
			try
			{
				if (_player as IKLVPlayer is not { } player) { return; }
				player.UpdateMapProperties(hint, isPlatformLabelVisible ?? FMVWorkspace.IsPlatformLabelDisplayed);
			}
			catch (COMException) { }
		}

		private Task UpdateVMTIPropertiesAsync(int attribute) => BackgroundTask.Run(() =>
		{
			// Attribute values outside the enum fall back to None.
			var selection = Enum.IsDefined(typeof(VMTIVideoDisplayAttribute), attribute) ? (VMTIVideoDisplayAttribute)attribute : VMTIVideoDisplayAttribute.None;
			// Without the VMTI style option, both the style and the symbology selector are passed
			// as empty strings; the label selectors are passed either way.
			var style = FMVWorkspace.UseVMTIStyle ? FMVWorkspace.VMTIStyle : string.Empty;
			var symMetadataSelector = FMVWorkspace.UseVMTIStyle ? FMVWorkspace.VMTISymbologyMetadataSelector : string.Empty;
			try { (_player as IKLVPlayer)?.UpdateVMTIProperties(selection, style, symMetadataSelector, FMVWorkspace.VMTILabelElementMetadataSelectors); }
			catch (COMException) { }
		});

		#endregion Async-Returning Functions

		#region Plugins

		/// <summary>
		/// Each plug-in is created on first access and then reused for the player's lifetime.
		/// </summary>
		internal AutomaticFollowingPlugIn AutomaticFollowingPlugIn => _pluginAutomaticFollowing ??= new AutomaticFollowingPlugIn(this);
		private AutomaticFollowingPlugIn? _pluginAutomaticFollowing;

		/// <summary>
		/// Needs both a current project ID and the video's map URI; without either, nothing
		/// happens. The player's own ID is sent as a one-element list, and every exception is
		/// swallowed. Calling without an argument stops following.
		/// </summary>
		internal Task EnableAutomaticFollowingAsync(bool enabled = false) => QueuedTask.Run(() =>
		{
			try
			{
				if (ArcGIS.Desktop.Core.Project.Current?.GetID() is int projectID &&
					Video?.Map?.URI is string uri)
				{
					if (enabled)
					{
						(_playerService as IKLVPlayerService)?.StartAutomaticFollowing(projectID, uri, [_playerID]);
					}
					else
					{
						(_playerService as IKLVPlayerService)?.StopAutomaticFollowing(projectID, uri, [_playerID]);
					}
				}
			}
			catch { }
		});

		/// <summary>
		/// The native side reports the following state here, and the plug-in's toggle is set to
		/// match.
		/// </summary>
		void IKLVReceiver.SyncIsAutomaticFollowingEnabled(bool enabled) => AutomaticFollowingPlugIn.IsChecked = enabled;

		/// <summary>
		/// Pauses and clears InitialTimeStamp before reopening, so the first timestamp of the
		/// reopened data becomes Seek's new reference.
		/// </summary>
		protected override bool OpenBufferedPlayer()
		{
			Pause();
			InitialTimeStamp = default;
			return base.OpenBufferedPlayer();
		}

		/// <summary>
		/// Applies the same reset as buffered playback. A live stream that opens is set playing,
		/// and any exception yields false instead of propagating.
		/// </summary>
		protected override async Task<bool> OpenLiveStreamPlayerAsync()
		{
			try
			{
				Pause();
				InitialTimeStamp = default;
				bool state = await base.OpenLiveStreamPlayerAsync();
				if (state) { Play(); }
				return state;
			}
			catch { return false; }
		}

		internal DisplayMetadataPlugIn DisplayMetadataPlugIn => _pluginDisplayMetadata ??= new DisplayMetadataPlugIn(this);
		private DisplayMetadataPlugIn? _pluginDisplayMetadata;

		/// <summary>
		/// The assignment sets IsKLVPublishingEnabled and passes the same value to the pane, so
		/// publishing and display switch together.
		/// </summary>
		internal Task EnableDisplayMetadataAsync(bool enabled = false) => BackgroundTask.Run(() =>
		{
			PlayerPane!.EnableMetadataDisplay(IsKLVPublishingEnabled = enabled);
		});

		internal DisplayVMTIPlugIn DisplayVMTIPlugIn => _pluginDisplayVMTI ??= new DisplayVMTIPlugIn(this);
		private DisplayVMTIPlugIn? _pluginDisplayVMTI;

		/// <summary>
		/// Returns the state actually reached: false with no KLV player or when the native call
		/// throws COMException, otherwise the requested value.
		/// </summary>
		internal Task<bool> EnableDisplayVMTIAsync(bool enabled = false) => BackgroundTask.Run(() =>
		{
			if (_player as IKLVPlayer is not { } player) { return false; }
			try { player.EnableDisplayVMTI(enabled); }
			catch (COMException) { enabled = false; }
			return enabled;
		});

		internal MetadataToCSVPlugIn MetadataToCSVPlugIn => _pluginMetadataToCSV ??= new MetadataToCSVPlugIn(this);
		private MetadataToCSVPlugIn? _pluginMetadataToCSV;

		/// <summary>
		/// Turning off closes the running export and reports its file. Turning on takes parameters
		/// from GetParams and returns false when that yields none; otherwise it returns the result
		/// of starting the export. The result is the state the plug-in should show.
		/// </summary>
		internal async Task<bool> EnableMetadataToCSVAsync(bool enabled = false)
		{
			if (_player as IKLVPlayer is not { } player) { return false; }
			if (!enabled)
			{
				await DisableAsync();
			}
			else if (enabled = MetadataToCSVDialogViewModel.GetParams(Video, out var @params))
			{
				enabled = await EnableAsync(@params);
			}
			return enabled;

			async Task DisableAsync()
			{
				try
				{
					// Elapsed time is captured before the await, so the product event marks where
					// recording stopped, not where playback is when the native call returns.
					var timeSpan = ElapsedTime;
					string filePath = await BackgroundTask.Run(player.DisableMetadataToCSV);
					var args = new MotionImageryProductCreatedEventArgs(MotionImageryProductType.MetadataCSV, VideoURI)
					{ Maximum = timeSpan, };
					MotionImageryProductCreatedEvent.Publish(args);
					var notification = new Utilities.CopyToClipboardNotification(filePath, CommonRes.ClickToCopy_FilePath)
					{ Message = ExportMessagesAndNotifications.General_Message_ExportComplete };
					MetadataToCSVPlugIn.DisplayNotification(notification, Notification.SeverityLevel.Information);
				}
				catch (COMException ex)
				{
					// Three known codes become a warning, and the product event is published
					// without a Maximum; any other code is rethrown to the caller.
					string message;
					switch (ex.ErrorCode)
					{
						case -2147213311:
							message = ExportMessagesAndNotifications.General_Notification_Error_NoExportActive;
							break;
						case -2147213304:
							message = ExportMessagesAndNotifications.General_Notification_Error_TargetDirectoryAccess;
							break;
						case -2147213056:
							message = ExportMessagesAndNotifications.MetadataToCSV_Notification_Error_NoMetadataRecorded;
							break;
						default:
							throw;
					}
					MotionImageryProductCreatedEvent.Publish(new MotionImageryProductCreatedEventArgs(MotionImageryProductType.MetadataCSV, VideoURI));
					MetadataToCSVPlugIn.DisplayNotification(new Notification { Message = message }, Notification.SeverityLevel.Warning);
				}
			}

			async Task<bool> EnableAsync(ExportParams @params)
			{
				try
				{
					// Minimum records the playback position when recording began, and Label
					// carries the product prefix from the dialog.
					var timeSpan = ElapsedTime;
					await BackgroundTask.Run(() => player.EnableMetadataToCSV(@params, MetadataToCSVPlugIn));
					var args = new MotionImageryProductCreatedEventArgs(MotionImageryProductType.MetadataCSV, VideoURI)
					{ Label = @params.ProductPrefix, Minimum = timeSpan, };
					MotionImageryProductCreatedEvent.Publish(args);
				}
				catch (ArgumentException)
				{
					// An ArgumentException from the native start is reported as an initialization
					// failure and leaves the export off.
					var notification = new Notification { Message = ExportMessagesAndNotifications.General_Notification_Error_Initialization };
					MetadataToCSVPlugIn.DisplayNotification(notification, Notification.SeverityLevel.Warning);
					return false;
				}
				catch (COMException inner)
				{
					switch (inner.ErrorCode)
					{
						case -2147217280:
							{
								var notification = new Notification { Message = ExportMessagesAndNotifications.General_Notification_Error_Initialization };
								MetadataToCSVPlugIn.DisplayNotification(notification, Notification.SeverityLevel.Warning);
								return false;
							}
						// An export is already running. Yes keeps it and reports success without
						// starting another; No closes it and retries with the same parameters, and
						// the retry can prompt again if the native side still reports an active
						// export.
						case -2147213312:
							{
								if (DialogManager.ShowMessageBox(
									text: ExportMessagesAndNotifications.General_Message_PreviousExportActive,
									caption: LocalResources.ExportDialogs.MetadataToText, button: MessageBoxButton.YesNo, okButtonText: null, cancelButtonText: null,
									yesButtonText: ExportMessagesAndNotifications.General_Message_PreviousExportActive_Continue,
									noButtonText: ExportMessagesAndNotifications.General_Message_PreviousExportActive_StartNew,
									image: MessageBoxImage.Question) == MessageBoxResult.Yes)
								{
									return true;
								}
								await DisableAsync();
								return await EnableAsync(@params);
							}
						default: throw;
					}
				}
				return true;
			}
		}

		internal MetadataToFeaturesPlugIn MetadataToFeaturesPlugIn => _pluginMetadataToFeatures ??= new MetadataToFeaturesPlugIn(this);
		private MetadataToFeaturesPlugIn? _pluginMetadataToFeatures;

		/// <summary>
		/// Follows the same on/off flow as the CSV export, with a progress dialog shown while the
		/// native calls run; no product event is published here.
		/// </summary>
		internal async Task<bool> EnableMetadataToFeaturesAsync(bool enabled = false)
		{
			if (_player as IKLVPlayer is not { } player) { return false; }
			ProgressDialog dialog = new(LocalResources.ExportDialogs.MetadataToFeatures, false);
			if (!enabled)
			{
				await DisableAsync(false);
			}
			else if (enabled = MetadataToFeaturesDialogViewModel.GetParams(Video, out var @params))
			{
				enabled = await EnableAsync(@params);
			}
			return enabled;

			// isNestedCall is true only on EnableAsync's restart path. The dialog is then left
			// shown for the EnableAsync call that follows, whose finally hides it.
			async Task DisableAsync(bool isNestedCall = false)
			{
				try
				{
					dialog.Show();
					string filePath = await BackgroundTask.Run(player.DisableMetadataToFeatures);
					var notification = new Utilities.CopyToClipboardNotification(filePath, CommonRes.ClickToCopy_FeatureDatasetPath)
					{ Message = ExportMessagesAndNotifications.General_Message_ExportComplete };
					MetadataToFeaturesPlugIn.DisplayNotification(notification, Notification.SeverityLevel.Information);
				}
				catch (COMException ex)
				{
					// Two known codes become warnings; any other code is rethrown after the
					// finally block runs.
					switch (ex.ErrorCode)
					{
						case -2147213311:
							MetadataToFeaturesPlugIn.DisplayNotification(
								notification: new Notification { Message = ExportMessagesAndNotifications.General_Notification_Error_NoExportActive },
								severity: Notification.SeverityLevel.Warning);
							break;
						case -2147212735:
							MetadataToFeaturesPlugIn.DisplayNotification(
								notification: new Notification { Message = ExportMessagesAndNotifications.MetadataToFeatures_Notification_Error_TargetFeatureClassInvalid_PlatformTrail },
								severity: Notification.SeverityLevel.Warning);
							break;
						default:
							throw;
					}
				}
				finally
				{
					if (!isNestedCall)
					{
						dialog.Hide();
					}
				}
			}

			async Task<bool> EnableAsync(ExportParams @params)
			{
				{
					try
					{
						dialog.Show();
						await BackgroundTask.Run(() => player.EnableMetadataToFeatures(@params, MetadataToFeaturesPlugIn));
					}
					catch (ArgumentException)
					{
						var notification = new Notification { Message = ExportMessagesAndNotifications.General_Notification_Error_Initialization };
						MetadataToFeaturesPlugIn.DisplayNotification(notification, Notification.SeverityLevel.Warning);
						return false;
					}
					catch (COMException inner)
					{
						switch (inner.ErrorCode)
						{
							case -2147217280:
								{
									var notification = new Notification { Message = ExportMessagesAndNotifications.General_Notification_Error_Initialization };
									MetadataToFeaturesPlugIn.DisplayNotification(notification, Notification.SeverityLevel.Warning);
									return false;
								}
							case -2147213312:
								{
									// The progress dialog is hidden while the question is shown,
									// and the restart path shows it again.
									dialog.Hide();
									if (DialogManager.ShowMessageBox(
										text: ExportMessagesAndNotifications.General_Message_PreviousExportActive,
										caption: LocalResources.ExportDialogs.MetadataToFeatures, button: MessageBoxButton.YesNo, okButtonText: null, cancelButtonText: null,
										yesButtonText: ExportMessagesAndNotifications.General_Message_PreviousExportActive_Continue,
										noButtonText: ExportMessagesAndNotifications.General_Message_PreviousExportActive_StartNew,
										image: MessageBoxImage.Question) == MessageBoxResult.Yes)
									{
										return true;
									}
									await DisableAsync(true);
									return await EnableAsync(@params);
								}
							case -2147213304:
								{
									var notification = new Notification { Message = ExportMessagesAndNotifications.General_Notification_Error_TargetFeatureDatasetAccess };
									MetadataToFeaturesPlugIn.DisplayNotification(notification, Notification.SeverityLevel.Warning);
									return false;
								}
							case -2147212800:
								{
									var notification = new Notification { Message = ExportMessagesAndNotifications.MetadataToFeatures_Notification_Error_NoMetadataSelected };
									MetadataToFeaturesPlugIn.DisplayNotification(notification, Notification.SeverityLevel.Warning);
									return false;
								}
							case -2147212783:
								{
									var notification = new Notification { Message = ExportMessagesAndNotifications.MetadataToFeatures_Notification_Error_TargetFeatureClassInvalid_FrameCenter };
									MetadataToFeaturesPlugIn.DisplayNotification(notification, Notification.SeverityLevel.Warning);
									return false;
								}
							case -2147212767:
								{
									var notification = new Notification { Message = ExportMessagesAndNotifications.MetadataToFeatures_Notification_Error_TargetFeatureClassInvalid_FrameOutline };
									MetadataToFeaturesPlugIn.DisplayNotification(notification, Notification.SeverityLevel.Warning);
									return false;
								}
							case -2147212751:
								{
									var notification = new Notification { Message = ExportMessagesAndNotifications.MetadataToFeatures_Notification_Error_TargetFeatureClassInvalid_PlatformPosition };
									MetadataToFeaturesPlugIn.DisplayNotification(notification, Notification.SeverityLevel.Warning);
									return false;
								}
							case -2147213296:
								{
									var notification = new Notification { Message = ExportMessagesAndNotifications.General_Notification_Error_TargetFeatureDatasetVersioning };
									MetadataToFeaturesPlugIn.DisplayNotification(notification, Notification.SeverityLevel.Warning);
									return false;
								}
							default: throw;
						}
					}
					finally
					{
						// Runs on every exit from this call, including after a nested retry whose
						// own finally already hid the dialog; Hide is then called a second time.
						dialog.Hide();
					}
					return true;
				}
			}
		}

		internal OrientSceneCameraPlugIn OrientSceneCameraPlugIn => _pluginOrientSceneCamera ??= new OrientSceneCameraPlugIn(this);
		private OrientSceneCameraPlugIn? _pluginOrientSceneCamera;

		internal SyncMapTimeToVideoPlugIn SyncMapTimeToVideoPlugIn => _pluginSyncTaldaFenVideo ??= new SyncMapTimeToVideoPlugIn(this);
		private SyncMapTimeToVideoPlugIn? _pluginSyncTaldaFenVideo;

		/// <summary>
		/// Map time sliders are disabled while the video drives map time and re-enabled when sync
		/// stops. This loop runs on the caller's thread, before the queued task.
		/// </summary>
		internal Task EnableSyncTaldaFenVideo(bool enabled)
		{
			foreach (MapViewInternal view in MapViews)
			{
				view.Controls.SetTimeSliderEnabled(!enabled);
			}
			return QueuedTask.Run(() =>
			{
				if (_player as IKLVPlayer is { } klvPlayer)
				{
					if (enabled)
					{
						klvPlayer.IsSyncToMapEnabled = true;
						// The frequency is applied when sync starts; later changes arrive through
						// OnFMVWorkspaceUpdated.
						klvPlayer.TimeSyncUpdateFrequency = FMVWorkspace.TimeSyncUpdateFrequency;
					}
					else
					{
						klvPlayer.IsSyncToMapEnabled = false;
					}
				}
			});
		}

		internal VMTIToFeaturesPlugIn VMTIToFeaturesPlugIn => _pluginVMTIToFeatures ??= new VMTIToFeaturesPlugIn(this);
		private VMTIToFeaturesPlugIn? _pluginVMTIToFeatures;

		/// <summary>
		/// Follows the same flow as the metadata-to-features export, with its own set of handled
		/// codes. When turning off, only one code is turned into a warning, and any other is
		/// rethrown.
		/// </summary>
		internal async Task<bool> EnableVMTIToFeaturesAsync(bool enabled = false)
		{
			if (_player as IKLVPlayer is not { } player) { return false; }
			ProgressDialog dialog = new(LocalResources.ExportDialogs.VMTIToFeatures, false);
			if (!enabled)
			{
				await DisableAsync(false);
			}
			else if (enabled = VMTIToFeaturesDialogViewModel.GetParams(Video, out var @params))
			{
				enabled = await EnableAsync(@params);
			}
			return enabled;

			async Task DisableAsync(bool isNestedCall = false)
			{
				try
				{
					dialog.Show();
					string filePath = await BackgroundTask.Run(player.DisableVMTIToFeatures);
					var notification = new Utilities.CopyToClipboardNotification(filePath, CommonRes.ClickToCopy_FeatureDatasetPath)
					{ Message = ExportMessagesAndNotifications.General_Message_ExportComplete };
					VMTIToFeaturesPlugIn.DisplayNotification(notification, Notification.SeverityLevel.Information);
				}
				catch (COMException ex)
				{
					if (ex.ErrorCode == -2147213311)
						VMTIToFeaturesPlugIn.DisplayNotification(
							notification: new Notification { Message = ExportMessagesAndNotifications.General_Notification_Error_NoExportActive },
							severity: Notification.SeverityLevel.Warning);
					else throw;
				}
				finally
				{
					if (!isNestedCall)
					{
						dialog.Hide();
					}
				}
			}

			async Task<bool> EnableAsync(ExportParams @params)
			{
				try
				{
					dialog.Show();
					await BackgroundTask.Run(() => player.EnableVMTIToFeatures(@params, VMTIToFeaturesPlugIn));
				}
				catch (ArgumentException)
				{
					var notification = new Notification { Message = ExportMessagesAndNotifications.General_Notification_Error_Initialization };
					VMTIToFeaturesPlugIn.DisplayNotification(notification, Notification.SeverityLevel.Warning);
					return false;
				}
				catch (COMException inner)
				{
					switch (inner.ErrorCode)
					{
						case -2147217280:
							{
								var notification = new Notification { Message = ExportMessagesAndNotifications.General_Notification_Error_Initialization };
								VMTIToFeaturesPlugIn.DisplayNotification(notification, Notification.SeverityLevel.Warning);
								return false;
							}
						case -2147213312:
							{
								// The progress dialog is hidden while the question is shown;
								// DisableAsync(true) and the retry show it again.
								dialog.Hide();
								if (DialogManager.ShowMessageBox(
									text: ExportMessagesAndNotifications.General_Message_PreviousExportActive,
									caption: LocalResources.ExportDialogs.VMTIToFeatures, button: MessageBoxButton.YesNo, okButtonText: null, cancelButtonText: null,
									yesButtonText: ExportMessagesAndNotifications.General_Message_PreviousExportActive_Continue,
									noButtonText: ExportMessagesAndNotifications.General_Message_PreviousExportActive_StartNew,
									image: MessageBoxImage.Question) == MessageBoxResult.Yes)
								{
									return true;
								}
								await DisableAsync(true);
								return await EnableAsync(@params);
							}
						case -2147213304:
							{
								var notification = new Notification { Message = ExportMessagesAndNotifications.General_Notification_Error_TargetFeatureDatasetAccess };
								VMTIToFeaturesPlugIn.DisplayNotification(notification, Notification.SeverityLevel.Warning);
								return false;
							}
						case -2147212544:
							{
								var notification = new Notification { Message = ExportMessagesAndNotifications.VMTIToFeatures_Notification_Error_TargetFeatureClassInvalid };
								VMTIToFeaturesPlugIn.DisplayNotification(notification, Notification.SeverityLevel.Warning);
								return false;
							}
						case -2147213296:
							{
								var notification = new Notification { Message = ExportMessagesAndNotifications.General_Notification_Error_TargetFeatureDatasetVersioning };
								VMTIToFeaturesPlugIn.DisplayNotification(notification, Notification.SeverityLevel.Warning);
								return false;
							}
						default: throw;
					}
				}
				finally
				{
					dialog.Hide();
				}
				return true;
			}
		}

		internal ZoomToFramePlugIn ZoomToFramePlugIn => _pluginZoomToFrame ??= new ZoomToFramePlugIn(this);
		private ZoomToFramePlugIn? _pluginZoomToFrame;

		internal ZoomToVideoPlugIn ZoomToVideoPlugIn => _pluginZoomToVideo ??= new ZoomToVideoPlugIn(this);
		private ZoomToVideoPlugIn? _pluginZoomToVideo;

		#endregion Plugins

		#region Internal Methods

		internal void Seek(DateTime time, SeekType type)
		{
			// Maps an absolute timestamp onto the video timeline: offset from the first timestamp
			// seen, shifted by StartTime. Example: initial 12:00:00, StartTime 5 s, time 12:00:10
			// gives 15 s. Throws ArgumentOutOfRangeException if the result falls outside 0..end,
			// and NullReferenceException if no timestamp has been received yet or the
			// start or end is unknown.
			if (InitialTimeStamp is { } initific && StartTime is { } start && EndTime is { } end)
			{
				TimeSpan desired = time - initific + start;
				// The end is inclusive: a desired offset equal to EndTime is accepted.
				if (desired < TimeSpan.Zero || desired > end)
				{
					throw new ArgumentOutOfRangeException(nameof(time),
						"Input DateTime comes before the start or after the end of the video.");
				}
				Seek(desired, type);
				return;
			}
			throw new NullReferenceException("First TimeStamp, Start Time, or End Time is invalid.");
		}

		internal Task ZoomToAsync(MotionImageryEnvelope envelope) => BackgroundTask.Run(() =>
		{
			try { (_player as IKLVPlayer)?.ZoomTo(envelope); }
			catch (COMException) { }
		});

		/// <summary>
		/// Returns null when there is no KLV player, the native call yields no handle, or it throws
		/// COMException. Otherwise the native handle is wrapped as an Envelope.
		/// </summary>
		internal Envelope? GetEnvelope(MotionImageryEnvelope envelope, double scaleX = 1, double scaleY = 1)
		{
			try { if (_player as IKLVPlayer is { } player && player.GetEnvelope(envelope, scaleX, scaleY) is nint { } handle) { return ArcGIS.Core.Internal.Interop.CreateGeometryWrapperOnHandle(handle, false) as Envelope; } }
			catch (COMException) { }
			return null;
		}

		/// <summary>
		/// Runs GetEnvelope on the QueuedTask thread.
		/// </summary>
		internal Task<Envelope?> GetEnvelopeAsync(MotionImageryEnvelope envelope, double scaleX = 1, double scaleY = 1) =>
			QueuedTask.Run(() => { return GetEnvelope(envelope, scaleX, scaleY); });

		/// <summary>
		/// Secondaries whose player is not an IKLVPlayer are dropped from the list instead of
		/// causing a failure.
		/// </summary>
		internal Task SynchronizeVideos(KLVPlayerInternal[] secondaries, SyncVideosOn sync) => QueuedTask.Run(() =>
		{
			(_player as IKLVPlayer)!.SynchronizeVideos([
				.. secondaries.Select(p => p._player).OfType<IKLVPlayer>()], sync);
		});

		internal Task UnsynchronizeVideos() => QueuedTask.Run(() =>
		{
			(_player as IKLVPlayer)!.UnsynchronizeVideos();
		});

		#endregion Internal Methods

		#region Private Data Members

		/// <summary>
		/// Bit set from the latest metadata, read by the four validity properties.
		/// </summary>
		private int _psValidity;
		/// <summary>
		/// Principal stream index; null until a stream is identified and again after the native
		/// side reports -2.
		/// </summary>
		private int? _psIndex;
		/// <summary>
		/// Backing field for CurrentTimeStamp.
		/// </summary>
		private DateTime? _timestamp;

		#endregion Private Data Members
	}
}
