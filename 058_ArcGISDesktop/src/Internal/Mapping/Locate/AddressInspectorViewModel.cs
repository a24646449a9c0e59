/*
 * Backs an address-inspecting map tool: it builds a list of valid find providers from the current
 * project's locators and picks an active one, preferring a selection saved before the last reload.
 * It is tied to one map view and listens to inspector events only while it is initialized and that
 * view is the active one. Each Begin event opens a nested session, Inspect events run a reverse
 * geocode at the mouse point through that session, and End closes the session and its popups.
 * Flags for initialization, locator loading and inspection are each guarded by their own lock,
 * because event handlers and queued tasks can touch them from different threads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

using ArcGIS.Core.Threading.Tasks;
using ESRI.ArcGIS.ItemIndex;

using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;

using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Mapping.Locate
{
	internal class AddressInspectorViewModel : PropertyChangedBase, IDisposable
	{
		/// <summary>
		/// Subscribes to provider, active-view and map-closing events, which stay attached until
		/// Dispose(true). The Activate call here returns at once, since nothing is initialized yet.
		/// </summary>
		internal AddressInspectorViewModel()
		{
			MapFindProvidersChangedEvents.Subscribe(OnFindProvidersChanged);

			ActiveMapViewChangedEvent.Subscribe(OnActiveMapChanged);
			ArcGISMapClosingEvents.Subscribe(OnMapClosing);

			_closeCommand = new RelayCommand(() => CloseTool());
			_helpCommand = new RelayCommand(() => LaunchHelp());

			Activate();
		}
		/// <summary>
		/// Dispose(false) only sets _disposed; event subscriptions are released only by an explicit
		/// Dispose.
		/// </summary>
		~AddressInspectorViewModel()
		{
			Dispose(false);
		}

		internal MapViewInternal MapView { get { return _mapView; } }

		public bool LocatorsLoaded
		{
			get
			{
				lock (_loadingLocatorsLock)
				{
					return _locatorsLoaded;
				}
			}
		}

		public ReadOnlyObservableCollection<FindProvider> FindProviders
		{
			get { return _findProviders; }
			set { SetProperty(ref _findProviders, value, () => FindProviders); }
		}

		public bool ControlExpanded
		{
			get { return _controlExpanded; }
			set { SetProperty(ref _controlExpanded, value, () => ControlExpanded); }
		}

		public FindProvider ActiveFindProvider
		{
			get { return _activeFindProvider; }
			set { SetProperty(ref _activeFindProvider, value, () => ActiveFindProvider); }
		}

		public bool Initialized
		{
			get
			{
				lock (_initializedLock)
				{
					return _initialized;
				}
			}
		}

		public bool Inspecting
		{
			get
			{
				lock (_inspectingLock)
				{
					return _inspecting;
				}
			}
			// The change notification is raised while _inspectingLock is held.
			private set
			{
				lock (_inspectingLock)
				{
					SetProperty(ref _inspecting, value, () => Inspecting);
				}
			}
		}

		#region Commands

		public RelayCommand CloseCommand
		{
			get { return _closeCommand; }
		}

		public RelayCommand HelpCommand
		{
			get { return _helpCommand; }
		}

		#endregion

		/// <summary>
		/// Returns false for a null view or when already initialized; otherwise records the view,
		/// loads locators and then raises Initialized. It returns true even when no locators were
		/// found, which LocatorsLoaded reports separately.
		/// </summary>
		public async Task<bool> Initialize(MapViewInternal mapView)
		{
			if (mapView == null)
				return false;

			lock (_initializedLock)
			{
				if (_initialized)
					return false;
			}

			SetMapView(mapView);

			await QueuedTask.Run(async () => { await LoadLocators(); });

			if (_activated)
				NotifyUI();

			lock (_initializedLock)
			{
				_initialized = true;
				NotifyPropertyChanged("Initialized");
			}

			return true;
		}

		/// <summary>
		/// Clears the flag first, then stops listening to inspector events and drops the providers
		/// before ending any open session.
		/// </summary>
		public async Task Uninitialize()
		{
			lock (_initializedLock)
			{
				_initialized = false;
				NotifyPropertyChanged("Initialized");
			}

			Deactivate();

			await UnloadLocators();

			_mapView = null;
			// Drops any selection saved by UnloadLocators, so the next load starts from the first
			// provider.
			_savedFindProvider = null;

			// The flags argument is not read by EndAddressInspector; whether popups stay open
			// depends on the flags the session was begun with.
			EndAddressInspector(AddressInspectorFlags.None);
			_currentSession = null;
		}

		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Keeps the existing instance when the incoming view has the same MapURI, as judged by
		/// String.Compare.
		/// </summary>
		internal void SetMapView(MapViewInternal mapView)
		{
			if (mapView == null)
				return;

			if (_mapView != null && String.Compare(_mapView.MapURI, mapView.MapURI) == 0)
				return;

			_mapView = mapView;
		}

		/// <summary>
		/// Succeeds only after Initialize and only when this model's view is the same object as the
		/// application's active view; _activated makes the subscription happen once.
		/// </summary>
		internal void Activate()
		{
			if (!Initialized)
				return;

			if (_activated)
				return;

			if (_mapView != null && (object)_mapView == (object)MappingModule.ActiveMapViewInternal)
			{
				_activated = true;

				AddressInspectorEvents.Subscribe(OnAddressInpectorEvent);

				NotifyUI();
			}
		}
		internal void Deactivate()
		{
			if (_activated)
			{
				_activated = false;

				AddressInspectorEvents.Unsubscribe(OnAddressInpectorEvent);
			}
		}

		/// <summary>
		/// The _loadingLocators check stops a second load from running while one is in progress or
		/// after one has succeeded.
		/// </summary>
		private async Task LoadLocators()
		{
			lock (_loadingLocatorsLock)
			{
				if (_loadingLocators || _locatorsLoaded)
					return;

				_loadingLocators = true;
			}

			FindProvider saved_fp = null;
			if (!String.IsNullOrEmpty(_savedFindProvider))
			{
				// The saved string is emptied once read, so a later reload does not reselect the
				// same provider again.
				await QueuedTask.Run(() =>
				{
					saved_fp = FindProvider.Deserialize(_savedFindProvider);
					_savedFindProvider = String.Empty; // force single use
				});
			}

			var locators_container = Project.Current?.GetLocators();
			if (locators_container == null)
				return;

			List<FindProvider> provider_list = new List<FindProvider>();
			foreach (var loc in locators_container)
			{
				// Locators without properties XML, or whose XML yields no provider, are skipped.
				var properties_xml = ((IItemInternal)loc).PropertiesXml;
				if (String.IsNullOrEmpty(properties_xml))
					continue;

				FindProvider find_provider = LocatorConfigurationsManager.PropertySet2FindProvider(loc.Path, loc.Name, properties_xml);
				if (find_provider == null)
					continue;

				if (await FilterFindProvider(find_provider))
					provider_list.Add(find_provider);
			}
			if (provider_list.Count > 0)
			{
				FindProvider activeFP = null;
				// A saved provider is reused only if Name, Path and DisplayName all match a
				// provider in the list and that provider is valid. Example: with providers A and B
				// and saved B, B becomes active; with saved C, A does.
				if (saved_fp != null)
					activeFP = provider_list.FirstOrDefault(fp => ((String.Compare(fp.Name, saved_fp.Name) == 0 &&
																	String.Compare(fp.Path, saved_fp.Path) == 0 &&
																	String.Compare(fp.DisplayName, saved_fp.DisplayName) == 0 &&
																	fp.IsValid == true)));
				if (activeFP == null)
					activeFP = provider_list.First();

				// Assigning through the properties raises change notifications for the new list
				// and the new active provider.
				FindProviders = new ReadOnlyObservableCollection<FindProvider>(new ObservableCollection<FindProvider>(provider_list));
				ActiveFindProvider = activeFP;
			}
			else
			{
				// The backing fields are set directly here, so only LocatorsLoaded raises a
				// notification.
				_findProviders = null;
				_activeFindProvider = null;
				lock (_loadingLocatorsLock)
				{
					_loadingLocators = false;
					_locatorsLoaded = false;
					NotifyPropertyChanged("LocatorsLoaded");
				}
				return;
			}
			lock (_loadingLocatorsLock)
			{
				_loadingLocators = false;
				_locatorsLoaded = true;
				NotifyPropertyChanged("LocatorsLoaded");
			}

		}

		/// <summary>
		/// Setting _loadingLocators blocks LoadLocators while the list is torn down. With
		/// saveActive, the active provider is serialized on a background task so that the next load
		/// can reselect it; a serialization failure leaves an empty string, which makes the next
		/// load choose the first provider.
		/// </summary>
		private async Task UnloadLocators(bool saveActive = false)
		{
			lock (_loadingLocatorsLock)
			{
				_loadingLocators = true;
			}

			if (saveActive && _activeFindProvider != null)
			{
				var to_serialize = _activeFindProvider;
				await BackgroundTask.Run(() =>
				{
					try
					{
						_savedFindProvider = FindProvider.Serialize(to_serialize);
					}
					catch
					{
						_savedFindProvider = String.Empty;
					}
				});
			}

			ActiveFindProvider = null;
			FindProviders = null;
			lock (_loadingLocatorsLock)
			{
				_loadingLocators = false;
				_locatorsLoaded = false;
				NotifyPropertyChanged("LocatorsLoaded");
			}
		}

		private void CloseTool()
		{
			//Activate the Explore tool
			SetCurrentTool(@"esri_mapping_exploreTool");
		}

		private void SetCurrentTool(string id = "")
		{
			// The returned task is discarded, so the tool switch is not awaited.
			_ = FrameworkApplication.SetCurrentToolAsync(id);
		}

		/// <summary>
		/// Raises change notifications for the four bound properties so the UI rereads them after
		/// activation or a reload.
		/// </summary>
		private void NotifyUI()
		{
			NotifyPropertyChanged("Initialized");
			NotifyPropertyChanged("LocatorsLoaded");
			NotifyPropertyChanged("FindProviders");
			NotifyPropertyChanged("ActiveFindProvider");
		}

		/// <summary>
		/// Reports whether a provider is non-null and valid; the validity check runs on the queued
		/// task.
		/// </summary>
		private async Task<bool> FilterFindProvider(FindProvider findProvider)
		{
			var task = QueuedTask.Run(() =>
			{
				if (findProvider == null || !findProvider.IsValid )
				{
					return false;
				}
				else
				{
					return true;
				}
			});
			return await task;
		}

		/// <summary>
		/// A second call does nothing; unsubscribing happens only when called from Dispose().
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (_disposed == false)
			{
				if (disposing == true)
				{
					MapFindProvidersChangedEvents.Unsubscribe(OnFindProvidersChanged);

					ActiveMapViewChangedEvent.Unsubscribe(OnActiveMapChanged);
					ArcGISMapClosingEvents.Unsubscribe(OnMapClosing);

					_closeCommand?.Disconnect();
				}

				_disposed = true;
			}
		}

		/// <summary>
		/// A Begin event that arrives while a session is already running is ignored. The session
		/// captures the map view and provider that are current at this moment.
		/// </summary>
		private void BeginAddressInspector(Point mouseLocation, AddressInspectorFlags flags)
		{
			lock (_inspectingLock)
			{
				if (_inspecting)
					return;
			}
			Inspecting = true;

			_currentSession = new AddressInspectorSession(MapView, ActiveFindProvider, flags);
		}

		/// <summary>
		/// The session object is kept after it ends and is only released by Uninitialize.
		/// </summary>
		private void EndAddressInspector(AddressInspectorFlags flags)
		{
			Inspecting = false;

			_currentSession?.EndSession();
		}

		/// <summary>
		/// Points arriving outside a Begin–End span are ignored, and exceptions are swallowed so
		/// this awaited call cannot escape the async void event handler.
		/// </summary>
		private async Task Inspect(Point mouseLocation, AddressInspectorFlags flags)
		{
			lock (_inspectingLock)
			{
				if (!_inspecting)
					return;
			}

			try
			{
				await _currentSession?.InspectPoint(mouseLocation);
			}
			catch { }
		}

		private void LaunchHelp()
		{
			FrameworkApplication.ShowHelpTopic(_helpContextID);
		}

		/// <summary>
		/// Statuses other than Begin, End and Inspect are ignored.
		/// </summary>
		private async void OnAddressInpectorEvent(AddressInspectorEventArgs args)
		{
			if (args == null)
				return;

			switch (args.Status)
			{
				case AddressInspectorStatus.Begin:
					BeginAddressInspector(args.MouseLocation, args.Flags);
					break;
				case AddressInspectorStatus.End:
					EndAddressInspector(args.Flags);
					break;
				case AddressInspectorStatus.Inspect:
					await Inspect(args.MouseLocation, args.Flags);
					break;
			}
		}

		private void OnActiveMapChanged(ActiveMapViewChangedEventArgs args)
		{
			if (args == null)
				return;

			// Views are converted and compared by reference; the incoming view activates this
			// model and the outgoing view deactivates it.
			if ((object)MapViewInternal.FromMapView(args.IncomingView) == (object)_mapView)
				Activate();

			if ((object)MapViewInternal.FromMapView(args.OutgoingView) == (object)_mapView)
				Deactivate();
		}

		private async void OnMapClosing(ArcGISMapClosingEventArgs args)
		{
			// Reacts only to the closing of this model's own map, and only when that map is
			// initialized.
			if (args == null || (object)args.MapView != (object)_mapView)
				return;

			if (!Initialized)
				return;

			await Uninitialize();
		}

		/// <summary>
		/// On an add, remove, change or refresh, the locators are unloaded with the active
		/// selection saved and then reloaded, so the choice survives the rebuild. The UI is then
		/// refreshed whenever not in test mode and activated, including for other event kinds, and
		/// exceptions are swallowed.
		/// </summary>
		private async void OnFindProvidersChanged(MapFindProvidersEventArgs args)
		{
			if (args == null)
				return;

			try
			{
				var evt = args.Event;
				if (evt == MapFindProviderEvent.Added ||
					evt == MapFindProviderEvent.Removed ||
					evt == MapFindProviderEvent.Changed ||
					evt == MapFindProviderEvent.Refreshed)
				{
					await UnloadLocators(true);
					await QueuedTask.Run(async () => { await LoadLocators(); });
				}

				if (!FrameworkApplication.TestMode && _activated)
					NotifyUI();
			}
			catch { }
		}

		/// <summary>
		/// Holds one inspection's map view, provider and flags, which are all fixed at creation.
		/// Its status moves from Begin to Inspect to End, and its busy flag marks a lookup in
		/// flight.
		/// </summary>
		internal class AddressInspectorSession
		{
			public AddressInspectorSession(MapViewInternal mapView, FindProvider findProvider, AddressInspectorFlags flags)
			{
				_mapView = mapView;
				_findProvider = findProvider;
				_flags = flags;

				_status = AddressInspectorStatus.Begin;
				_errorMessage = String.Empty;
			}

			public FindProvider FindProvider { get { return _findProvider; } }

			public bool KeepPopupOnEnd
			{
				get
				{
					// True when the KeepPopupOnEnd bit is set in the creation flags.
					return ((_flags & AddressInspectorFlags.KeepPopupOnEnd) != AddressInspectorFlags.None);
				}
			}

			public AddressInspectorStatus Status
			{
				get
				{
					lock (_statusLock)
					{
						return _status;
					}
				}
			}

			public bool Active
			{
				get
				{
					lock (_statusLock)
					{
						return (_status == AddressInspectorStatus.Begin ||
								_status == AddressInspectorStatus.Inspect);
					}
				}
			}

			public bool Busy
			{
				get
				{
					lock (_busyLock)
					{
						return _busy;
					}
				}
			}

			/// <summary>
			/// Returns an empty string unless the status is Error.
			/// </summary>
			public string ErrorMessage
			{
				get
				{
					if (Status != AddressInspectorStatus.Error)
						return String.Empty;
					return _errorMessage;
				}
			}

			/// <summary>
			/// Does nothing after End or Error. While one lookup is running, further calls return
			/// at once rather than queueing. If EndSession ran during the await, it skipped cleanup
			/// because _busy was set, so the status check at the end performs that cleanup here.
			/// </summary>
			internal async Task InspectPoint(Point mouseLocation)
			{
				lock (_statusLock)
				{
					if (_status == AddressInspectorStatus.End ||
						_status == AddressInspectorStatus.Error
						)
						return;

					_status = AddressInspectorStatus.Inspect;
				}
				lock (_busyLock)
				{
					if (_busy)
						return;

					_busy = true;
				}

				IEnumerable<PopupContent> popups = null;
				try
				{
					popups = await MapFindManager.ReverseGeocodeStreamingPopupAsync(Project.Current.GetID(), _mapView, _findProvider, mouseLocation, Progressor.None);
				}
				catch
				{
					// A failed lookup is treated as one that found nothing.
					popups = null;
				}

				lock (_busyLock)
				{
					_busy = false;
				}

				// An empty result is stored as null, just like a failed lookup.
				if (popups != null && popups.Count() > 0)
				{
					_activePopups = popups;
				}
				else
				{
					_activePopups = null;
				}

				lock (_statusLock)
				{
					if (_status == AddressInspectorStatus.End)
						EndSession();
				}
			}

			/// <summary>
			/// Marks the session ended; if a lookup is in flight, popup cleanup is left to
			/// InspectPoint when that lookup finishes.
			/// </summary>
			internal void EndSession()
			{
				lock (_statusLock)
				{
					_status = AddressInspectorStatus.End;
				}
				lock (_busyLock)
				{
					if (_busy)
						return;
				}

				CleanupPopups();
			}

			/// <summary>
			/// Closes the popups unless KeepPopupOnEnd is set, and in either case forgets them.
			/// </summary>
			private void CleanupPopups()
			{
				if (_activePopups != null && !KeepPopupOnEnd)
				{
					_mapView?.ClosePopups(_activePopups);
				}
				_activePopups = null;
			}

			private readonly MapViewInternal _mapView;
			private readonly FindProvider _findProvider;
			private AddressInspectorFlags _flags;

			private readonly object _statusLock = new object();
			private AddressInspectorStatus _status;
			private string _errorMessage;

			private IEnumerable<PopupContent> _activePopups;

			private readonly object _busyLock = new object();
			private bool _busy;
		}

		private MapViewInternal _mapView;
		private ReadOnlyObservableCollection<FindProvider> _findProviders;
		private FindProvider _activeFindProvider;
		/// <summary>
		/// Serialized form of the active provider, kept from UnloadLocators(true) until the next
		/// LoadLocators reads it.
		/// </summary>
		private string _savedFindProvider;

		private AddressInspectorSession _currentSession;

		private readonly RelayCommand _closeCommand;

		private readonly RelayCommand _helpCommand;

		private const string _helpContextID = @"120001865#ESRI_SECTION1_FD293D36DE3E4A6A9CF620A33791D7C2";

		private readonly object _loadingLocatorsLock = new object();
		/// <summary>
		/// True while a load or unload is in progress; guarded by _loadingLocatorsLock together
		/// with _locatorsLoaded.
		/// </summary>
		private bool _loadingLocators;
		private bool _locatorsLoaded;

		private bool _controlExpanded = true;

		#region private fields
		private bool _disposed = false;

		private readonly object _inspectingLock = new object();
		private bool _inspecting;

		private readonly object _initializedLock = new object();
		private bool _initialized;

		/// <summary>
		/// True while subscribed to inspector events, which happens only when this model's view is
		/// the active one.
		/// </summary>
		private bool _activated;
		#endregion
	}
}
