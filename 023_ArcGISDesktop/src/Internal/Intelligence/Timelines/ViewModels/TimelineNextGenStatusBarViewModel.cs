/*
 * Backs the status bar of a timeline pane: three filter toggles, bin and event counts, a selection
 * readout and a refresh command. Each filter toggle is stored locally and, once the view is
 * initialized and a timeline is bound, forwarded to that timeline on the queued worker thread. The
 * zoom scale is kept in step with the associated map view by listening to its PropertyChanged
 * event and pushing each new scale back through ApplyZoomScale. Update binds the owning pane view
 * model, its timeline and its map view. Until Update is called, filter changes are only stored,
 * the selection count is 0 and refresh yields a null task.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Properties;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels
{
	internal class TimelineNextGenStatusBarViewModel : ViewModelBase
	{
		#region Private Fields

		private bool _selectionFilterEnabled;
		private bool _extentFilterEnabled;
		private bool _rangeFilterEnabled;
		private bool _areControlsColliding;
		private long _totalEventCount;
		private double _averageBinCount;
		private long _maxBinCount;
		private long _minBinCount;
		private bool _isViewInitialized;
		private MapViewInternal _associatedMapViewInternal;
		/// <summary>
		/// Starts as Scale.Empty; the AssociatedMapViewInternal setter nulls it so the next
		/// assignment is never skipped as unchanged.
		/// </summary>
		private Scale _zoomScale = Scale.Empty;

		#endregion Private Fields

		#region Public Constructors

		public TimelineNextGenStatusBarViewModel()
		{
			// Always executable; the returned task is null when no pane view model has been bound
			// through Update.
			RefreshDataCommand = new LazyRelayCommand(
				returnsTask: RefreshDataAsync,
				canExecuteDelegate: () => true);
		}

		#endregion Public Constructors

		#region Public Properties

		public bool SelectionFilterEnabled
		{
			set
			{
				// Returning early on an unchanged value avoids queuing redundant work on the
				// worker thread.
				if (value == _selectionFilterEnabled)
					return;

				SetProperty(ref _selectionFilterEnabled, value);
				// Before the view is initialized or a timeline is bound, the value is only stored;
				// nothing in this class pushes it to the timeline later.
				if (IsViewInitialized && InternalTimeline != null)
				{
					// The timeline is copied to a local so the queued lambda uses the one bound
					// now, even if Update swaps it before the task runs.
					var timeline = InternalTimeline;
					QueuedTask.Run(() =>
					{
						timeline.SetHonorSelection(value);
					});
				}
			}
			get => _selectionFilterEnabled;
		}

		public bool ExtentFilterEnabled
		{
			set
			{
				if (value == _extentFilterEnabled)
					return;

				SetProperty(ref _extentFilterEnabled, value);
				if (IsViewInitialized && InternalTimeline != null)
				{
					var timeline = InternalTimeline;
					QueuedTask.Run(() =>
					{
						timeline.SetHonorExtent(value);
					});
				}
			}
			get => _extentFilterEnabled;
		}

		public bool RangeFilterEnabled
		{
			set
			{
				if (value == _rangeFilterEnabled)
					return;

				SetProperty(ref _rangeFilterEnabled, value);
				if (IsViewInitialized && InternalTimeline != null)
				{
					var timeline = InternalTimeline;
					QueuedTask.Run(() =>
					{
						timeline.SetHonorRange(value);
					});
				}
			}
			get => _rangeFilterEnabled;
		}

		public bool AreControlsColliding
		{
			set => SetProperty(ref _areControlsColliding, value);
			get => _areControlsColliding;
		}

		public long TotalEventCount
		{
			get => _totalEventCount;
			private set => SetProperty(ref _totalEventCount, value);
		}

		public double AverageBinCount
		{
			get => _averageBinCount;
			private set => SetProperty(ref _averageBinCount, value);
		}

		public long MaxBinCount
		{
			get => _maxBinCount;
			private set => SetProperty(ref _maxBinCount, value);
		}

		public long MinBinCount
		{
			get => _minBinCount;
			private set => SetProperty(ref _minBinCount, value);
		}

		public bool IsViewInitialized
		{
			get => _isViewInitialized;
			set => SetProperty(ref _isViewInitialized, value);
		}

		public Scale ZoomScale
		{
			get
			{
				return _zoomScale;
			}
			set
			{
				// The equality check also ends the round trip: the map view reports a new scale,
				// this setter applies it, and the view's next report of the same scale returns
				// here.
				if (Scale.AreScalesEqual(_zoomScale, value))
					return; // prevent setting the same thing over and over

				_zoomScale = value;

				// The scale is applied to the map view, with keyboard focus handling, before
				// listeners are notified.
				ApplyZoomScale(value);

				NotifyPropertyChanged(nameof(ZoomScale));
			}
		}

		public MapViewInternal AssociatedMapViewInternal
		{
			get
			{
				return _associatedMapViewInternal;
			}
			set
			{
				MapViewInternal oldView = _associatedMapViewInternal;

				// SetProperty returning false means the same view was assigned, so handlers and
				// zoom are left as they are.
				if (!SetProperty(ref _associatedMapViewInternal, value))
					return;

				if (oldView != null)
				{
					// Detaching from the old view stops its zoom changes from driving this
					// instance and avoids a second handler if it is reassigned.
					oldView.PropertyChanged -= OnMapViewPropertyChanged;
				}

				if (_associatedMapViewInternal != null)
				{
					_associatedMapViewInternal.PropertyChanged += OnMapViewPropertyChanged;
				}

				_zoomScale = null; // invalidate to ensure a redraw
				// Falls back to Scale.Empty when there is no view or it reports no scale.
				ZoomScale = _associatedMapViewInternal?.ZoomScale ?? Scale.Empty;
			}
		}

		/// <summary>
		/// The count is read on each access, and this class raises no change notification for the
		/// readout.
		/// </summary>
		public string SelectionReadout => String.Format(Resource.ReadoutSelectionCountFormat, SelectionItemCount);

		public int SelectionItemCount => TimelineViewModel?.SelectedItemCount ?? 0;

		public LazyRelayCommand RefreshDataCommand { private set; get; }
		public RelayCommand SelectionFilterCommand { set; get; }
		public RelayCommand ExtentFilterCommand { set; get; }
		public RelayCommand RangeFilterCommand { set; get; }

		protected TimelineNextGenViewModel TimelineViewModel { set; get; }

		private IInternalTimeline InternalTimeline { get; set; }

		#endregion Public Properties

		#region Internal Methods

		/// <summary>
		/// Returns false when there is no map view or the scale is null or NaN; otherwise returns
		/// the map view's result and, when focus is true, refocuses the view.
		/// </summary>
		internal bool ApplyZoomScale(Scale zoomScale, bool focus = true)
		{
			var mapView = this.AssociatedMapViewInternal;
			if (mapView == null)
			{
				return false;
			}

			if (Scale.IsNullOrNaN(zoomScale))
			{
				return false;
			}

			var result = mapView.ApplyZoomScale(zoomScale);

			if (focus)
				ResetMapViewFocus();

			return result;
		}

		/// <summary>
		/// A null argument clears the pane, the timeline and the map view together; both
		/// notifications are raised even when nothing changed.
		/// </summary>
		internal void Update(TimelineNextGenViewModel timelineViewModel)
		{
			TimelineViewModel = timelineViewModel;
			InternalTimeline = timelineViewModel?.Timeline;
			AssociatedMapViewInternal = timelineViewModel?.MapView;

			NotifyPropertyChanged(nameof(ZoomScale));
			NotifyPropertyChanged(nameof(AssociatedMapViewInternal));
		}

		#endregion Internal Methods

		#region Private Methods

		/// <summary>
		/// Runs on the UI thread and gives the map view focus only when focus is already inside
		/// this pane, so other panes keep it.
		/// </summary>
		protected virtual void ResetMapViewFocus()
		{
			var mapView = AssociatedMapViewInternal;
			if (mapView == null)
				return;

			Utilities.StartOnUIThread(delegate ()
			{
				// only give the map view keyboard focus when the pane content already holds it
				FrameworkElement hostEle = null;
				var viewerPaneVM = mapView.ViewerPane as ViewerPaneViewModel;
				if (viewerPaneVM != null)
					hostEle = viewerPaneVM.PaneContent;

				if (hostEle != null && hostEle.IsKeyboardFocusWithin)
					mapView.Focus();
			}, DispatcherPriority.Normal, true);
		}

		private void OnMapViewPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// The map view's property name is matched case-insensitively.
			if (String.Equals(e.PropertyName, nameof(ZoomScale), StringComparison.OrdinalIgnoreCase))
			{
				if (_associatedMapViewInternal != null)
					ZoomScale = _associatedMapViewInternal?.ZoomScale;
			}
		}

		internal Task RefreshDataAsync()
		{
			// Null when no pane view model is bound.
			return TimelineViewModel?.RefreshTimelineAsync();
		}

		#endregion Private Methods
	}
}
