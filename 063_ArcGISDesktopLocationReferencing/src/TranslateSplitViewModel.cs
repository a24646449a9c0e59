using System;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.LocationReferencing
{
	internal sealed class TranslateSplitViewModel : CustomControl, IDisposable
	{
		#region Private Members

		private readonly LocationReferencingExtension _lrExtension;
		private int LastActiveMapId { get; set; } = -1;
		private bool _initialized;

		private TranslateTrayViewModel _popupViewModel;

		private bool _isChecked;
		private bool _isEnabled;

		#endregion

		internal TranslateSplitViewModel()
		{
			_lrExtension = Internal.LocationReferencing.LocationReferencingModule.LocationReferencing.LRExtension;

			LastActiveMapId = MapUtilities.ActiveMapId;

			PopupViewModel = _lrExtension.GetTranslateViewModel(LastActiveMapId);
			PopupViewModel.HookEvents();
			PopupViewModel.RoutePickerActivated += SelectionChangedAsync;
		}

		/// <summary>
		/// Called when the selection control is initialized.
		/// </summary>
		internal void Loaded()
		{
			// Subscribe to the active map view changed event.
			if (!_initialized)
			{
				// The flag keeps repeat Loaded calls from adding duplicate handlers.
				ActiveMapViewChangedEvent.Subscribe(OnMapChangedAsync);
				_initialized = true;
			}
		}
		
		public void Dispose()
		{
			// Repeat calls do nothing, so handlers are removed only once.
			if (Disposed)
				return;

			if (_initialized)
				ActiveMapViewChangedEvent.Unsubscribe(OnMapChangedAsync);

			if (PopupViewModel != null)
			{
				PopupViewModel.RoutePickerActivated -= SelectionChangedAsync;
				PopupViewModel.UnhookEvents();
			}
            
            Disposed = true;
			GC.SuppressFinalize(this);
		}

		private bool Disposed { get; set; }

		#region Events
		/// <summary>
		/// Handler for the ActiveMapViewChangedEvent
		/// </summary>
		/// <remarks>Raised when the <see cref="ActiveMapView"/> has changed.</remarks>
		private async void OnMapChangedAsync(ActiveMapViewChangedEventArgs evt)
		{
			try
			{
				// map or view changed -  close tray (active view may be the same but not the map if the map 
				// is deactivated and then another map activated. The clean-u and sizing needs to happen each
				// time...that the simplest way to achieve that.

				_lrExtension.Translations.CloseTray();

				if (evt.IncomingView != null && evt.IncomingView.Map != null)
				{
					// Only 2D map and global scene views switch the tray; other viewing modes
					// leave the current context in place.
					if (evt.IncomingView.ViewingMode == MapViewingMode.Map || evt.IncomingView.ViewingMode == MapViewingMode.SceneGlobal)
					{
						int mapid = MapUtilities.GetMapId(evt.IncomingView.Map);
						// Reactivating the same map keeps the current tray model, but the tray
						// above has already been closed.
						if (LastActiveMapId == mapid)
							return; // nothing to do

						// -1 marks that no map has been tracked yet, so there is no earlier tray
						// model to unhook.
						bool notFirstUse = LastActiveMapId != -1;
						if (notFirstUse )
						{
							_lrExtension.GetTranslateViewModel(LastActiveMapId).RoutePickerActivated -= SelectionChangedAsync;
							_lrExtension.GetTranslateViewModel(LastActiveMapId).UnhookEvents();
						}

						LastActiveMapId = mapid;

						PopupViewModel = _lrExtension.GetTranslateViewModel(mapid);
						// Read before HookEvents, which initializes a model on its first use.
						bool initialized = PopupViewModel.IsInitialized;
						PopupViewModel.HookEvents();
						PopupViewModel.RoutePickerActivated += SelectionChangedAsync;

						// A model that has never been initialized has no popup context to swap; it
						// is set up when first used.
						if (notFirstUse && initialized)
						{
							await PopupViewModel.SwappingPopupMapContextAsync();
						}
					}
				}
			}
			catch (Exception exc)
			{
				Logger.Error (exc);
			}
		}

		#endregion

		#region public members & properties

		public TranslateTrayViewModel PopupViewModel
		{
			get { return _popupViewModel; }
			private set
			{
				SetProperty(ref _popupViewModel, value, () => PopupViewModel);
			}
		}

		public bool IsChecked
		{
			get { return _isChecked; }
			set { SetProperty(ref _isChecked, value, () => IsChecked); }

		}

		public bool IsEnabled
		{
			get { return _isEnabled; }
			set { SetProperty(ref _isEnabled, value, () => IsEnabled); }
		}

		public string Label
		{
			get { return Caption; }
		}

		public string ScreenTipHeader
		{
			get { return TooltipHeading; }
		}

		public string ScreenTipDescription
		{
			get { return Tooltip; }
		}

		public string ScreenTipDisabledDescription
		{
			get { return DisabledTooltip; }
		}

		public void SetPopupContext(PopupButton popupButton)
		{
			if (popupButton != null)
			{
				_lrExtension.Translations.PopupButton = popupButton;
			}
		}

		private void SelectionChangedAsync(object sender, bool open)
		{
			// Only sets a flag; the tray itself is opened by the translations owner, not here.
			_lrExtension.Translations.OpenTrayNeeded = true;
		}
		#endregion
	}
}
