/*
 * Lists the active video's trackers in a dock pane grid. The view model follows the active video
 * pane through ActiveVideoPaneChangedEvent and the pane's visibility, and attaches to that pane's
 * VideoObjectTracker. On each TrackerListUpdated event it reconciles an ObservableCollection of
 * VideoTarget rows with the tracker list by Uid. The collection is shared with WPF bindings under
 * _viewLock, because updates arrive on the tracker's background thread. The commands work on the
 * grid rows copied into SelectedItemsList, and they are enabled from its count.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop;
using ArcGIS.Desktop.FullMotionVideo.Events;
using ArcGIS.Desktop.FullMotionVideo.ServiceContracts;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System;
using System.Collections;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Windows.Controls.Primitives;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using System.Linq;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.FullMotionVideo
{
	/// <summary>
	/// Interaction logic for VideoObjectTrackerDockPane.xaml
	/// </summary>
	internal partial class VideoObjectTrackerDockPane : UserControl
	{
		public VideoObjectTrackerDockPane()
		{
			InitializeComponent();
		}
	}

	/// <summary>
	/// Row model for the grid; SetProperty raises change notifications, so cells update in place
	/// when OnTrackerUpdated edits an existing row.
	/// </summary>
	internal class VideoTarget
		: PropertyChangedBase
	{
		private int _id;
		private int _confidenceLevel;
		private string _source = string.Empty;
		private VideoObjectTrackerStatus _status;

		public int ID
		{
			get { return _id; }
			set { SetProperty(ref _id, value, () => ID); }
		}

		public int ConfidenceLevel
		{
			get { return _confidenceLevel; }
			set { SetProperty(ref _confidenceLevel, value, () => ConfidenceLevel); }
		}

		public string Source
		{
			get { return _source; }
			set { SetProperty(ref _source, value, () => Source); }
		}

		public VideoObjectTrackerStatus Status
		{
			get { return _status; }
			set { SetProperty(ref _status, value, () => Status); }
		}
	}

	internal class VideoObjectTrackerDockPaneViewModel
		: DockPane, IDisposable
	{
		/// <summary>
		/// Starts as an empty ArrayList so the command predicates can read Count before any
		/// selection, and is later replaced by the grid's own SelectedItems collection.
		/// </summary>
		public IList SelectedItemsList { get; set; } = new System.Collections.ArrayList();

		/// <summary>
		/// Remove and Delete need at least one selected row; Reacquire needs exactly one.
		/// </summary>
		public VideoObjectTrackerDockPaneViewModel()
		{
			RemoveCmd = new RelayCommand(() => InvokeRemoveTarget(),
				() => SelectedItemsList.Count >= 1, true);
			DeleteCmd = new RelayCommand(() => InvokeDeleteTarget(),
				() => SelectedItemsList.Count >= 1, true);
			ReacquireCmd = new RelayCommand(() => InvokeReacquireTarget(),
				() => SelectedItemsList.Count == 1, true);
			SelectionChangedCmd = new RelayCommand( (e) => InvokeSelectionChanged(e as SelectionChangedEventArgs), 
				() => true, true);

			TargetCollectionViewSource = new CollectionViewSource
			{
				Source = _targetCollection
			};

			// Need to manage thread access to collections
			BindingOperations.EnableCollectionSynchronization(_targetCollection, _viewLock);

			// Handle the active video pane changing at the top level
			ActiveVideoPaneChangedEvent.Subscribe(OnActiveVideoPaneChanged);
		}

		/// <summary>
		/// Detaches from the tracker event if the view model is finalized while still attached.
		/// </summary>
		~VideoObjectTrackerDockPaneViewModel()
		{
			Disconnect();
		}

		/// <summary>
		/// When the pane is hidden, passing null detaches the tracker and clears the rows.
		/// </summary>
		protected override void OnShow(bool isVisible)
		{
			SetVideoObjectTracker(isVisible ?
				FullMotionVideoModule.RibbonTarget?.VideoObjectTracker : null);
		}

		/// <summary>
		/// The old tracker is unsubscribed first, so it can no longer change the rows. The rows are
		/// then filled from the new tracker's current list before its events are subscribed; a null
		/// tracker gives null targets, which clears the rows.
		/// </summary>
		public void SetVideoObjectTracker(VideoObjectTracker tracker)
		{
			Disconnect();

			// get new one
			_tracker = tracker;

			// update the source
			OnTrackerUpdated(_tracker, _tracker?.Trackers);

			Connect();
		}

		public CollectionViewSource TargetCollectionViewSource { get; private set; }

		#region Plugin Logic
		private void Connect()
		{
			if (_tracker != null)
			{
				_tracker.TrackerListUpdated += OnTrackerUpdated;
			}
		}

		private void Disconnect()
		{
			if (_tracker != null)
			{
				_tracker.TrackerListUpdated -= OnTrackerUpdated;
			}
		}
		#endregion
		#region Command Handlers
		public RelayCommand SelectionChangedCmd { get; private set; }
		/// <summary>
		/// Keeps the grid's live SelectedItems, so later selection changes are seen without another
		/// copy.
		/// </summary>
		internal void InvokeSelectionChanged(SelectionChangedEventArgs e)
		{
			var dataGrid = e.Source as DataGrid;
			if (dataGrid != null)
			{
				// edit securely in vm
				SelectedItemsList = dataGrid.SelectedItems;
			}
		}

		public RelayCommand DeleteCmd { get; private set; }
		/// <summary>
		/// Collects the IDs of the selected VideoTarget rows on the QueuedTask thread, skipping
		/// items of any other type.
		/// </summary>
		internal Task InvokeDeleteTarget()
		{
			return QueuedTask.Run(() =>
			{
				var iter = SelectedItemsList.GetEnumerator();
				var rowsToBeDeleted = new List<int>();
				while (iter.MoveNext())
				{
					var target = iter.Current as VideoTarget;
					if (target != null)
					{
						rowsToBeDeleted.Add(target.ID);
					}
				}
			});
		}

		public RelayCommand RemoveCmd { get; private set; }
		internal Task InvokeRemoveTarget()
		{
			return QueuedTask.Run(() =>
			{
				var iter = SelectedItemsList.GetEnumerator();
				var rowsToBeDeleted = new List<int>();
				while (iter.MoveNext())
				{
					var target = iter.Current as VideoTarget;
					if (target != null)
					{
						rowsToBeDeleted.Add(target.ID);
					}
				}
			});

		}

		public RelayCommand ReacquireCmd { get; private set; }
		/// <summary>
		/// Looks only at the first selected row, which matches the command's single-selection
		/// predicate.
		/// </summary>
		internal Task InvokeReacquireTarget()
		{
			return QueuedTask.Run(() =>
			{
				var iter = SelectedItemsList.GetEnumerator();
				if (iter.MoveNext())
				{
					var target = iter.Current as VideoTarget;
				}
			});
		}
		#endregion

		/// <summary>
		/// Reconciles by Uid. For example, with rows 20001 and 20002 and targets 20002 (weak) and
		/// 20003 (strong), row 20001 is removed, 20002 is updated, and 20003 is added with the
		/// media source; Source is set only when a row is added.
		/// </summary>
		void OnTrackerUpdated(object sender, List<TrackerData> targets)
		{
			// called from video player to notify targets changed
			var tracker = sender as VideoObjectTracker;
			// Read before taking _viewLock, so that lock is never held while waiting for the tracker's.
			var source = tracker?.MediaSource;

			lock (_viewLock)
			{
			// Proceeds for a real tracker or for null targets; a non-null list from a sender that
			// is not a VideoObjectTracker is ignored.
			if (tracker != null || targets == null)
			{

				if (targets != null)
				{
					// remove first
					var targetIter1 = _targetCollection.GetEnumerator();
					var todeleted = new List<VideoTarget>();
					while (targetIter1.MoveNext())
					{
						// not exist
						var removedone = !targets.Exists(t => t.Uid == targetIter1.Current.ID);
						if (removedone)
						{
							todeleted.Add(targetIter1.Current);
						}
					}


					foreach (var t in todeleted)
					{
						_targetCollection.Remove(t);
					}
				}
				else
				{
					_targetCollection.Clear();
					return;
				}

				var targetIter = targets.GetEnumerator();
				// Add or update
				while (targetIter.MoveNext())
				{
					bool foundone = false;
					for (int i = 0; i < _targetCollection.Count; i++)
					{
						if (_targetCollection[i].ID == targetIter.Current.Uid)
						{
							// found one, update
							_targetCollection[i].ID = targetIter.Current.Uid;
							_targetCollection[i].ConfidenceLevel = targetIter.Current.ConfidenceLevel;
							_targetCollection[i].Status = (VideoObjectTrackerStatus)targetIter.Current.State;
							foundone = true;
							break;
						}
					}

					if (!foundone)
					{
						// add new one unless those deleted manually
						if (targetIter.Current.State != (int)VideoObjectTrackerStatus.Deleted)
						{
							_targetCollection.Add(new VideoTarget
							{
								ID = targetIter.Current.Uid,
								ConfidenceLevel = targetIter.Current.ConfidenceLevel,
								Status = (VideoObjectTrackerStatus)targetIter.Current.State,
								Source = source
							});
						}
					}
				} // while
			}
			}
		}

		/// <summary>
		/// An incoming video pane always wins. With none, the tracker is dropped only if the
		/// outgoing pane is closing; otherwise the current tracker and its rows stay.
		/// </summary>
		private void OnActiveVideoPaneChanged(ActiveVideoPaneChangedEventArgs e)
		{
			var newVM = e.IncomingVideoPane;
			if (newVM != null)
			{
				SetVideoObjectTracker(newVM.VideoObjectTracker);
				return;
			}

			var oldVM = e.OutgoingVideoPane;
			if (oldVM?.IsClosing ?? false)
			{
				SetVideoObjectTracker(null);
			}
		}

		#region IDisposable Support
		public void Dispose()
		{
			// Dispose of unmanaged resources.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The commands and the tracker are detached before collection synchronization is turned
		/// off under _viewLock, so no reconcile is mid-way when bindings stop using the lock.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				// Dispose of your own managed resources here
				if (disposing)
				{
					ReacquireCmd.Disconnect();
					RemoveCmd.Disconnect();
					DeleteCmd.Disconnect();

					if (_tracker != null)
					{
						SetVideoObjectTracker(null);
					}

					lock (_viewLock)
					{
						BindingOperations.DisableCollectionSynchronization(_targetCollection);
					}

					ActiveVideoPaneChangedEvent.Unsubscribe(OnActiveVideoPaneChanged);
				}

				_disposed = true;
			}
		}
		#endregion
		#region Member Variables

		// Data
		private VideoObjectTracker _tracker;

		// bool to track whether Dispose has been called.
		private bool _disposed = false;

		// Control data access
		private readonly object _viewLock = new object();

		// UI collection  
		private readonly ObservableCollection<VideoTarget> _targetCollection = new ObservableCollection<VideoTarget>();

		#endregion
	}
}
