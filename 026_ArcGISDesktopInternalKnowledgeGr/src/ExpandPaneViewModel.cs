/*
 * Backs a dockable pane that lists relationship counts per relationship type for the knowledge
 * graph layer of the active link chart (a network diagram map), and lets the user select rows and
 * expand the link chart by all or by the selected types. Framework events for the active map view,
 * active pane, map selection, project closing and portal sign-on all lead to OnInputChanged.
 * OnInputChanged picks the single knowledge graph layer and either runs QueryRelationshipCounts
 * or, while the pane is hidden, sets a flag that OnShow replays later. The RelationshipCounts
 * collection is rebuilt on the UI thread under _relationshipCountsLock, with notifications
 * suspended and a single reset raised. Portal sign-on and server compatibility combine into
 * BlockExpandPane and BlockMessage.
 */
using System;
using System.Threading.Tasks;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml.Serialization;
using System.Linq;
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Editing.Events;
using ArcGIS.Desktop.Internal.Extensions;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.KnowledgeGraphConstants;
using Utils = ArcGIS.Desktop.Internal.KnowledgeGraph;
using DataConnectionHelper = ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities.DataConnectionHelper;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	internal class ExpandPaneViewModel : DockPane, IDisposable
	{
		#region private

		/// <summary>
		/// The constructor hands this same object to
		/// CollectionBindingHelper.EnableCollectionSynchronization, so bindings and this class's
		/// readers and writers share one lock.
		/// </summary>
		private readonly object _relationshipCountsLock; // lock access to the RelationshipCounts collection

		/// <summary>
		/// Null means the column is unsorted; ResetDataGridSort sets all three back to null
		/// whenever the list is rebuilt or cleared.
		/// </summary>
		private bool? _typeNameSortDirection;
		private bool? _relationshipCountSortDirection;
		private bool? _entityCountSortDirection;
		private string _sumRelationshipCounts = string.Empty;
		private string _sumEntityCounts = string.Empty;
		/// <summary>
		/// ClearContent reads this together with _progress to decide whether a running query must
		/// be cancelled.
		/// </summary>
		private bool _isQueryingRelationshipCounts;
		private string _messageText = string.Empty;
		private bool _hasMessage;
		/// <summary>
		/// Turned off while QueryRelationshipCounts runs, and turned back on in its finally block
		/// and in UpdateRelationshipCounts.
		/// </summary>
		private bool _isEnabled = true; // control is enabled
		private MessageType _errorMessageType = MessageType.Information;
		private SubscriptionToken _onProjectClosingToken;
		private SubscriptionToken _onActiveMapViewChangedToken;
		private SubscriptionToken _onSelectionChangedToken;
		private SubscriptionToken _onActivePaneChangedEventSubscriptionToken;

		private SubscriptionToken _onPortalSignOnChangedEventSubscriptionToken;
		private ICollectionView _relationshipCountsView;
		/// <summary>
		/// Assigned when a query starts and never set back to null, so a non-null value only means
		/// a query has run at some point; ClearContent also checks IsQueryingRelationshipCounts.
		/// </summary>
		private CancelableProgressorSource _progress;
		/// <summary>
		/// Connection of the last queried layer, used for server compatibility checks and to match
		/// portal sign-on events; it is null until the first query reaches its QueuedTask step.
		/// </summary>
		private CIMWorkspaceConnection _workspaceConnection;
		/// <summary>
		/// Kept in step by OnShow and OnHidden; while false, OnInputChanged defers the query
		/// instead of running it.
		/// </summary>
		private bool _isPaneVisible;
		/// <summary>
		/// Set when an input change arrives while the pane is hidden, and consumed by
		/// PerformRelationshipCountsQueryOnActivate when the pane is shown again.
		/// </summary>
		private bool _suppressedQuery;
		/// <summary>
		/// Both flags start true, so the pane is not blocked before the first sign-on or
		/// compatibility check.
		/// </summary>
		private bool _isSignedInToPortal = true;
		private bool _serverCompatible = true;
		private bool _disposed;

		#endregion private

		#region Commands

		private RelayCommand _cancelQueryCmd;
		private RelayCommand _onRowClickCmd;
		private RelayCommand _sortRelationshipsCmd;
		private RelayCommand _clearSelectionCmd;
		private RelayCommand _selectAllCmd;
		private RelayCommand _expandAllCmd;
		private RelayCommand _expandSelectionCmd;

		#endregion Commands

		public ExpandPaneViewModel()
		{
			// The grid binds to a view built once over this collection; later rebuilds change the
			// collection's contents and never replace the collection itself.
			RelationshipCounts = new BulkObservableCollection<RelationshipCountItem>();
			_relationshipCountsLock = new object();
			var helper = new CollectionBindingHelper();
			helper.EnableCollectionSynchronization(RelationshipCounts, _relationshipCountsLock);

			RelationshipCountsView = new CollectionViewSource { Source = RelationshipCounts }.View;
			SelectedItems = new System.Collections.ObjectModel.ObservableCollection<RelationshipCountItem>();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The _disposed flag makes repeated calls harmless, and resources are released only when
		/// disposing is true.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					_progress?.Dispose();

					// Removing event handlers to stop listening to events
					ManageSubscriptionToEvents(false);
				}

				_disposed = true;
			}
		}

		/// <summary>
		/// Runs only when Dispose was never called, because Dispose suppresses finalization; a
		/// command is null here if its property was never read.
		/// </summary>
		~ExpandPaneViewModel()
		{
			// Ensuring the commands are disconnected from the UI to avoid memory leaks
			_cancelQueryCmd?.Disconnect();
			_onRowClickCmd?.Disconnect();
			_sortRelationshipsCmd?.Disconnect();
			_clearSelectionCmd?.Disconnect();
			_selectAllCmd?.Disconnect();
			_expandAllCmd?.Disconnect();
			_expandSelectionCmd?.Disconnect();
		}

		/// <summary>
		/// With subscribe true, the ??= keeps any existing token, so a second call adds no
		/// duplicate handlers. Unsubscribing nulls every token so that a later subscribe creates
		/// fresh ones.
		/// </summary>
		private void ManageSubscriptionToEvents(bool subscribe)
		{
			if (subscribe)
			{
				_onProjectClosingToken ??= ProjectClosingEvent.Subscribe(OnProjectClosing, false);
				_onActiveMapViewChangedToken ??= ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged, false);
				_onActivePaneChangedEventSubscriptionToken ??= ActivePaneChangedEvent.Subscribe(OnActivePaneChanged, false);
				_onSelectionChangedToken ??= MapSelectionChangedEvent.Subscribe(OnSelectionChanged, false);
				_onPortalSignOnChangedEventSubscriptionToken ??= PortalSignOnChangedEvent.Subscribe(OnPortalSignOnChanged, false);
			}
			else
			{
				if (_onProjectClosingToken != null)
					ProjectClosingEvent.Unsubscribe(_onProjectClosingToken);
				_onProjectClosingToken = null;

				if (_onActiveMapViewChangedToken != null)
					ActiveMapViewChangedEvent.Unsubscribe(_onActiveMapViewChangedToken);
				_onActiveMapViewChangedToken = null;

				if (_onActivePaneChangedEventSubscriptionToken != null)
					ActivePaneChangedEvent.Unsubscribe(_onActivePaneChangedEventSubscriptionToken);
				_onActivePaneChangedEventSubscriptionToken = null;

				if (_onSelectionChangedToken != null)
					MapSelectionChangedEvent.Unsubscribe(_onSelectionChangedToken);
				_onSelectionChangedToken = null;

				if (_onPortalSignOnChangedEventSubscriptionToken != null)
					PortalSignOnChangedEvent.Unsubscribe(OnPortalSignOnChanged);

				_onPortalSignOnChangedEventSubscriptionToken = null;
			}
		}

		/// <summary>
		/// Events are subscribed for the pane's whole lifetime, including while it is hidden, which
		/// is why OnInputChanged needs the deferred-query flag.
		/// </summary>
		protected override Task InitializeAsync()
		{
			// register for events series
			ManageSubscriptionToEvents(true);

			return base.InitializeAsync();
		}

		protected override Task UninitializeAsync()
		{
			// Clearing comes before unsubscribing, so any running query is cancelled silently
			// before the handlers that start new queries are removed.
			ClearContent();

			ManageSubscriptionToEvents(false);

			return base.UninitializeAsync();
		}

		protected override void OnActivate(bool isActive)
		{
			base.OnActivate(isActive);

			if (isActive)
			{
				// The compatibility check runs on the QueuedTask worker thread, and the
				// ServerCompatible setter refreshes BlockExpandPane and BlockMessage;
				// _workspaceConnection may still be null here.
				_ = QueuedTask.Run(() => { ServerCompatible = KnowledgeGraphModule.GetServerCompatibleState(_workspaceConnection); });
			}
			else
			{
				FrameworkApplication.State.Activate(ServerCompatibleState);
			}
		}

		protected override void OnHidden()
		{
			base.OnHidden();

			_isPaneVisible = false;
		}

		protected override void OnShow(bool visible)
		{
			base.OnShow(visible);

			if (visible)
			{
				_ = QueuedTask.Run(() => { ServerCompatible = KnowledgeGraphModule.GetServerCompatibleState(_workspaceConnection); });
			}
			else
			{
				FrameworkApplication.State.Activate(ServerCompatibleState);
			}

			// This must be set before the replay call, because
			// PerformRelationshipCountsQueryOnActivate does nothing unless _isPaneVisible is true.
			_isPaneVisible = visible;
			PerformRelationshipCountsQueryOnActivate();
		}

		#region Bound Collections

		public BulkObservableCollection<RelationshipCountItem> RelationshipCounts { get; }

		/// <summary>
		/// Read by CanClearSelection, CanExpandSelection and ExpandSelection; this class only ever
		/// clears it, in UpdateRelationshipCounts and ClearContent.
		/// </summary>
		public System.Collections.ObjectModel.ObservableCollection<RelationshipCountItem> SelectedItems { get; }

		public ICollectionView RelationshipCountsView
		{
			get => _relationshipCountsView;
			set => SetProperty(ref _relationshipCountsView, value, () => RelationshipCountsView);
		}

		#endregion Bound Collections

		#region View bound properties

		public bool IsQueryingRelationshipCounts
		{
			get => _isQueryingRelationshipCounts;
			set => SetProperty(ref _isQueryingRelationshipCounts, value, () => IsQueryingRelationshipCounts);
		}

		public bool IsEnabled
		{
			get => _isEnabled;
			set => SetProperty(ref _isEnabled, value, () => IsEnabled);
		}
		public string SumRelationshipCounts
		{
			get => _sumRelationshipCounts;
			set => SetProperty(ref _sumRelationshipCounts, value, () => SumRelationshipCounts);
		}
		public string SumEntityCounts
		{
			get => _sumEntityCounts;
			set => SetProperty(ref _sumEntityCounts, value, () => SumEntityCounts);
		}

		public bool? TypeNameSortDirection
		{
			get => _typeNameSortDirection;
			set => SetProperty(ref _typeNameSortDirection, value, () => TypeNameSortDirection);
		}

		public bool? RelationshipCountSortDirection
		{
			get => _relationshipCountSortDirection;
			set => SetProperty(ref _relationshipCountSortDirection, value, () => RelationshipCountSortDirection);
		}

		public bool? EntityCountSortDirection
		{
			get => _entityCountSortDirection;
			set => SetProperty(ref _entityCountSortDirection, value, () => EntityCountSortDirection);
		}

		public MessageType ErrorMessageType
		{
			get => _errorMessageType;
			set => SetProperty(ref _errorMessageType, value, () => ErrorMessageType);
		}

		public string MessageText
		{
			get => _messageText;
			set => SetProperty(ref _messageText, value, () => MessageText);
		}

		public bool HasMessage
		{
			get => _hasMessage;
			set => SetProperty(ref _hasMessage, value, () => HasMessage);
		}

		public bool IsSignedInToPortal
		{
			get => _isSignedInToPortal;
			// Unlike SetProperty, this setter raises notifications even when the value does not
			// change, along with both derived properties.
			set
			{
				_isSignedInToPortal = value;
				NotifyPropertyChanged(() => IsSignedInToPortal);
				NotifyPropertyChanged(() => BlockExpandPane);
				NotifyPropertyChanged(() => BlockMessage);
			}
		}

		/// <summary>
		/// Blocks the pane when either condition fails, for example when signed in but the server
		/// is incompatible.
		/// </summary>
		public bool BlockExpandPane => !IsSignedInToPortal || !ServerCompatible;

		public string BlockMessage
		{
			get
			{
				// Sign-in takes precedence: if the user is signed out and the server is also
				// incompatible, the sign-in message is returned. The result is null when nothing
				// blocks.
				if (!IsSignedInToPortal)
				{
					return Resources.SignIntoPortal;
				}
				else if (!ServerCompatible)
				{
					return Resources.ServerIncompatible;
				}

				return null;
			}
		}

		public bool ServerCompatible
		{
			get => _serverCompatible;
			set
			{
				SetProperty(ref _serverCompatible, value, () => ServerCompatible);
				NotifyPropertyChanged(() => BlockExpandPane);
				NotifyPropertyChanged(() => BlockMessage);
			}
		}
		#endregion View bound properties

		#region Commands

		/// <summary>
		/// Always executable, even when no query has ever run; CancelQuery then does nothing
		/// because _progress is null.
		/// </summary>
		public ICommand CancelQueryCmd => _cancelQueryCmd ??= new RelayCommand(
			() => { CancelQuery(); }, //execute
			() => true, //can execute  
			true,
			false // always enabled
		);

		public ICommand OnRowClickCmd => _onRowClickCmd ??= new RelayCommand(
			(param) => OnRowClicked(param), //execute
			(param) => CanOnRowClicked(param), //can execute
			true,
			true
		);

		public ICommand SortRelationshipsCmd => _sortRelationshipsCmd ??= new RelayCommand(
			() => { SortRelationships(); }, //execute
			() => CanSort(), //can execute
			true,
			true
		);

		public ICommand ClearSelectionCmd => _clearSelectionCmd ??= new RelayCommand(
			() => { ClearSelection(); }, //execute
			() => CanClearSelection(), //can execute
			true,
			true
		);

		public ICommand SelectAllCmd => _selectAllCmd ??= new RelayCommand(
			() => { SelectAll(); }, //execute
			() => CanSelectAll(), //can execute
			true,
			true
		);

		public ICommand ExpandAllCmd => _expandAllCmd ??= new RelayCommand(
			() => { ExpandAll(); }, //execute
			() => CanExpandAll(), //can execute
			true,
			true
		);

		public ICommand ExpandSelectionCmd => _expandSelectionCmd ??= new RelayCommand(
			() => { ExpandSelection(); }, //execute
			() => CanExpandSelection(), //can execute
			true,
			true
		);

		#endregion Commands

		#region Expand Pane Logic

		/// <summary>
		/// Cancel the processes.
		/// </summary>
		private void CancelQuery(bool showCancelationMessage = true)
		{
			if (_progress != null)
			{
				// If the module call then throws OperationCanceledException,
				// QueryRelationshipCounts ignores it, so this warning is the only feedback.
				// ClearContent passes false so that it cancels silently.
				_progress?.CancellationTokenSource?.Cancel();
				if (showCancelationMessage)
				{
					ShowWarningMessage(LocalResources.ExpandPaneViewRes.QueryCanceledWarning);
				}
			}
		}

		/// <summary>
		/// Determines if the on row click command can be execute.
		/// </summary>
		/// <param name="parameter"></param>
		/// <returns></returns>
		private bool CanOnRowClicked(object parameter)
		{
			return parameter is RelationshipCountItem;
		}

		/// <summary>
		///  Performs the on row click command.
		/// </summary>
		/// <param name="parameter"></param>
		private void OnRowClicked(object parameter)
		{
			if (!CanOnRowClicked(parameter))
				return;

			// The command parameter is the clicked row, whose own method toggles its selection.
			if (parameter is RelationshipCountItem selectedRCItem)
			{
				selectedRCItem.Select_UnSelect();
			}
		}

		/// <summary>
		/// Determines if the sort command can be executed.
		/// </summary>
		/// <returns></returns>
		private bool CanSort()
		{
			bool result = true;
			// The emptiness check runs under the lock so it cannot interleave with a rebuild of
			// the list.
			lock (_relationshipCountsLock)
			{
				if (Utils.Utilities.IsEmpty(RelationshipCounts))
					result = false;
			}
			return result;
		}

		/// <summary>
		/// Clear the RelationshipCountView.SortDescriptions on the UI thread.
		/// </summary>
		private void ResetDataGridSort()
		{
			// Every caller runs this inside RunOnUIThread, since it changes the view's
			// SortDescriptions. Clearing them returns the view to collection order, which the
			// rebuild then sets with CountDescendingComparer.
			RelationshipCountsView.SortDescriptions.Clear();
			TypeNameSortDirection = null;
			RelationshipCountSortDirection = null;
			EntityCountSortDirection = null;
		}

		/// <summary>
		/// Sorts the list (descending by count).
		/// </summary>
		private void SortRelationships()
		{
			Utils.Utilities.ThreadHelper.RunOnUIThread(() =>
			{
				lock (_relationshipCountsLock)
				{
					ResetDataGridSort();

					if (RelationshipCounts != null)
					{
						// Create a sorted list
						var sortedList = new List<RelationshipCountItem>(RelationshipCounts);
						// Suspending notifications keeps Clear from raising its own change event,
						// so the grid sees only the single reset from AddRange_FireReset.
						RelationshipCounts.IsNotificationSuspended = true;
						RelationshipCounts.Clear();

						if (!Utils.Utilities.IsEmpty(sortedList))
						{
							sortedList.Sort(new CountDescendingComparer());

							// Add the loaded (sorted) results to the search results collection (fire a single collection changed event).
							RelationshipCounts.AddRange_FireReset(sortedList, true); // sorted
						}

						RelationshipCounts.IsNotificationSuspended = false;
						// Tells bindings to re-read the view after the reorder.
						NotifyPropertyChanged(() => RelationshipCountsView);
					}
				}
			});
		}

		/// <summary>
		/// Determines if the ClearSelection command ccan be executed.
		/// </summary>
		/// <returns></returns>
		private bool CanClearSelection()
		{
			return !Utils.Utilities.IsEmpty(SelectedItems);
		}

		/// <summary>
		/// Clears the selected items.
		/// </summary>
		private void ClearSelection()
		{
			lock (_relationshipCountsLock)
			{
				// All is used only to visit every item: its predicate always returns true, so it
				// never stops early.
				RelationshipCounts.All(r => { r.IsSelected = false; return true; });
			}
		}

		/// <summary>
		/// Determines if the SelectAll command can be executed.
		/// </summary>
		/// <returns></returns>
		private bool CanSelectAll()
		{
			bool result = true;
			lock (_relationshipCountsLock)
			{
				if (Utils.Utilities.IsEmpty(RelationshipCounts))
					result = false;
			}
			return result;
		}

		/// <summary>
		/// Performs the SelectAll command.
		/// </summary>
		private void SelectAll()
		{

			lock (_relationshipCountsLock)
			{
				RelationshipCounts.All(r => { r.IsSelected = true; return true; });
			}
		}

		/// <summary>
		/// Determines if the ExpandAll command can be executed.
		/// </summary>
		/// <returns></returns>
		private bool CanExpandAll()
		{
			bool result = true;
			lock (_relationshipCountsLock)
			{
				if (Utils.Utilities.IsEmpty(RelationshipCounts))
					result = false;
			}
			return result;
		}

		/// <summary>
		/// Performs the ExpandAll command.
		/// </summary>
		private async void ExpandAll()
		{
			// Passes null where ExpandSelection passes the list of selected type names.
			await KnowledgeGraphModule.ExpandLinkChartMapAsync(null);
		}

		/// <summary>
		/// Determines if the ExpandSelection command can be executed.
		/// </summary>
		/// <returns></returns>
		private bool CanExpandSelection()
		{
			return !Utils.Utilities.IsEmpty(SelectedItems);
		}

		/// <summary>
		/// Performs the ExpandSelection command.
		/// </summary>
		private async void ExpandSelection()
		{
			if (!Utils.Utilities.IsEmpty(SelectedItems))
			{
				// The selected rows are projected to their RelationshipTypeName values, and Safe
				// is applied to that sequence before ToList.
				await KnowledgeGraphModule.ExpandLinkChartMapAsync(SelectedItems.Select(rc => rc.RelationshipTypeName).Safe().ToList());
			}
		}

		public async void QueryRelationshipCounts(KnowledgeGraphLayer knowledgeGraphLayer)
		{
			// ClearContent runs before the validity check, so an early return for a layer without
			// a valid link chart still leaves the pane empty with zero totals.
			ClearContent();
			HasMessage = false;

			LinkChart linkChart = KnowledgeGraphModule.GetLinkChart(knowledgeGraphLayer);

			// No UI update needed if invalid
			if (!(linkChart?.IsValid() ?? false))
			{
				return;
			}

			await QueuedTask.Run(() =>
			{
				// The workspace connection is read on the QueuedTask and kept for later
				// server-compatibility and portal sign-on checks.
				CIMDataConnection dataConnection = knowledgeGraphLayer.GetDataConnection();
				_workspaceConnection = DataConnectionHelper.GetWorkspaceConnectionFromKGDataConnection(dataConnection);
			});


			// The busy state is set only after the connection step, so an invalid link chart never
			// shows the query as running.
			IsEnabled = false;
			IsQueryingRelationshipCounts = true;

			// The using block disposes the source when the query ends, while _progress keeps
			// referring to it.
			using (_progress = new CancelableProgressorSource((prog) => { }))
			{
				try
				{
					// The module receives the progressor whose token CancelQuery cancels. Nothing
					// is returned here, and in this class the list is filled only through
					// UpdateRelationshipCounts.
					await KnowledgeGraphModule.Current.QueryRelationshipCountsAsync(knowledgeGraphLayer, linkChart, _progress.Progressor);
				}
				catch (OperationCanceledException)
				{
					// Do nothing (let the query stop).
				}
				catch (Exception e)
				{
					// Any failure other than cancellation is shown in the message area with the
					// exception's message text.
					ShowErrorMessage(e.Message);
				}
				finally
				{
					// Restores the controls whether the query succeeded, was cancelled or failed.
					IsEnabled = true;
					IsQueryingRelationshipCounts = false;
				}
			}
		}

		public void UpdateRelationshipCounts(List<RelationshipCountItem> items)
		{
			SelectedItems?.Clear();

			long totalEntityCount = 0;
			long totalRelationshipCount = 0;
			bool countsAreLimited = false;

			// The totals are captured by this lambda and formatted after RunOnUIThread returns.
			Utils.Utilities.ThreadHelper.RunOnUIThread(() =>
			{
				lock (_relationshipCountsLock)
				{
					ResetDataGridSort();

					if (RelationshipCounts != null)
					{
						RelationshipCounts.IsNotificationSuspended = true;
						RelationshipCounts.Clear();

						if (items != null && !Utils.Utilities.IsEmpty(items))
						{
							// One limited item anywhere marks both totals as lower bounds.
							countsAreLimited = items.Any(item => item.CountsAreLimited);
							totalEntityCount = items.Sum(item => item.EntityCount);
							totalRelationshipCount = items.Sum(item => item.RelationshipCount);
							// Sorts the caller's list in place, so the list passed in is reordered
							// as well.
							items.Sort(new CountDescendingComparer());
							RelationshipCounts.AddRange_FireReset(items, true);
						}

						RelationshipCounts.IsNotificationSuspended = false;
					}
				}
			});

			// Singular wording is used only for totals below 2 that are not limited. Counts 1 and
			// 0 give total 1, which is singular with "1"; counts 3 and 4 give 7, which is plural;
			// a limited total of 1 gives plural with "1+".
			SumRelationshipCounts = string.Format(totalRelationshipCount < 2 && !countsAreLimited ? LocalResources.ExpandPaneViewRes.Relationship : LocalResources.ExpandPaneViewRes.Relationships, totalRelationshipCount + (countsAreLimited ? "+" : ""));
			SumEntityCounts = string.Format(totalEntityCount < 2 && !countsAreLimited ? LocalResources.ExpandPaneViewRes.Entity : LocalResources.ExpandPaneViewRes.Entities, totalEntityCount + (countsAreLimited ? "+" : ""));
			IsEnabled = true;
			IsQueryingRelationshipCounts = false;
		}

		/// <summary>
		/// Handles the ActiveMapViewChangedEvent.
		/// </summary>
		/// <param name="e"></param>
		private void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs e)
		{
			// When no view becomes active the content is kept; a view that FromMapView cannot
			// convert passes a null map, which clears the pane through a query on a null layer.
			if (e.IncomingView == null)
				return;

			var incomingMapView = MapViewInternal.FromMapView(e.IncomingView);
			OnInputChanged(incomingMapView?.Map, incomingMapView?.SelectionCount ?? 0);
		}

		/// <summary>
		/// Handles the onActivePaneChanged event.
		/// </summary>
		/// <param name="e"></param>
		private void OnActivePaneChanged(PaneEventArgs e)
		{
			// A non-map pane or a map that is not a network diagram clears the content. For a
			// network diagram, the layer is queried even with an empty selection, because a count
			// of 1 is passed.
			Map thisMap = (e?.IncomingPane as IMapPane)?.MapView?.Map;
			if (thisMap is null || thisMap.MapType != MapType.NetworkDiagram)
			{
				ClearContent();
				return;
			}

			OnInputChanged(thisMap, selectionCount: 1); // non-zero value to prevent a clearing of content
		}

		private Task OnProjectClosing(ProjectClosingEventArgs e)
		{
			// Only hides the pane and returns a completed task, so closing is not delayed.
			IsVisible = false;
			return Task.CompletedTask;
		}

		/// <summary>
		/// The Map Selection changed on a legible network diagram (link chart).
		/// </summary>
		/// <param name="obj"></param>
		private void OnSelectionChanged(MapSelectionChangedEventArgs obj)
		{
			Map theMap = obj?.Map;
			if (theMap is not null)
			{
				// Only selections on the map of the active map view count; selection changes in
				// other maps are ignored.
				if (KnowledgeGraphModule.MappingInternal?.ActiveMapView?.Map is Map activeMap &&
					activeMap == theMap)
					OnInputChanged(theMap, obj.Selection.Count);
			}
		}

		/// <summary>
		/// Handle the event for changing Portal Signon.
		/// </summary>
		private async void OnPortalSignOnChanged(PortalSignOnChangedEventArgs obj)
		{
			try
			{
				// Acts only when the stored connection belongs to the portal in the event; before
				// any query the connection is null and the event is ignored. Any exception ends
				// the handler silently.
				bool isConnectedToPortalWithKGS = _workspaceConnection != null ? await (Utils.Utilities.IsConnectedToPortalWithKGS(_workspaceConnection.ToXml(), obj?.Portal?.PortalUri)) : false;

				if (isConnectedToPortalWithKGS)
				{
					// After the delay, compatibility is rechecked only on sign-in. Signing out
					// leaves ServerCompatible unchanged, and BlockMessage still shows the sign-in
					// text because it checks sign-in first.
					await Task.Delay(300);
					IsSignedInToPortal = obj.IsSignedOn;
					if (IsSignedInToPortal)
					{
						ServerCompatible = KnowledgeGraphModule.GetServerCompatibleState(_workspaceConnection);
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		///  Checks that this map is a link chart, a KG layer is present, and there is a selection; If not, clear any content.
		/// </summary>
		private void OnInputChanged(Map map, long selectionCount)
		{
			// A layer is chosen only when the flattened layer list holds exactly one knowledge
			// graph layer. With zero or two such layers, or no selection, the layer stays null and
			// the query clears the pane.
			KnowledgeGraphLayer knowledgeGraphLayer = null;
			if (map is not null && map.MapType == MapType.NetworkDiagram && selectionCount > 0)
			{
				var kgLayers = map.GetLayersAsFlattenedList()?.OfType<KnowledgeGraphLayer>().Safe();
				if (kgLayers.Count() == 1)
					knowledgeGraphLayer = kgLayers.First();
			}

			if (_isPaneVisible)
			{
				QueryRelationshipCounts(knowledgeGraphLayer);
			}
			else
			{
				// The layer itself is not stored, so the replay recomputes everything from the
				// active map view when the pane is shown.
				_suppressedQuery = true;
			}
		}

		/// <summary>
		/// Run the OnShow (expand pane) for queried items when no query was performed when the expand pane was hidden.
		/// </summary>
		private void PerformRelationshipCountsQueryOnActivate()
		{
			if (_suppressedQuery && _isPaneVisible)
			{
				// The flag is reset first, so a later show does not replay the same change twice.
				// The replay uses the view's real selection count, unlike OnActivePaneChanged's
				// fixed 1.
				_suppressedQuery = false;
				// Some restriction (not a link chart; no kg layer; no selection; see OnInputChanged) was true to clear the content
				// Make sure the potential restriction is still active
				if (KnowledgeGraphModule.MappingInternal?.ActiveMapView?.Map is not Map thisMap || thisMap.MapType != MapType.NetworkDiagram)
				{
					ClearContent();
					return;
				}

				OnInputChanged(thisMap, KnowledgeGraphModule.MappingInternal?.ActiveMapView?.SelectionCount??0);
			}
		}

		/// <summary>
		/// Clear the relationship counts and the selected list. Alert the UI thread.
		/// </summary>
		private void ClearContent()
		{
			// A query is cancelled, without a warning, only while one is actually running.
			if (IsQueryingRelationshipCounts && _progress != null)
			{
				CancelQuery(false);
			}

			Utils.Utilities.ThreadHelper.RunOnUIThread(() =>
			{
				SelectedItems?.Clear();

				lock (_relationshipCountsLock)
				{
					ResetDataGridSort();

					if (RelationshipCounts != null)
					{
						RelationshipCounts.IsNotificationSuspended = true;
						RelationshipCounts.Clear();
						RelationshipCounts.IsNotificationSuspended = false;
					}
				}

				// Zero totals use the singular resources, matching what UpdateRelationshipCounts
				// produces for an empty list.
				SumRelationshipCounts = string.Format(LocalResources.ExpandPaneViewRes.Relationship, 0);
				SumEntityCounts = string.Format(LocalResources.ExpandPaneViewRes.Entity, 0);
			});
		}

		/// <summary>
		/// Show the message error in the error message area.
		/// </summary>
		/// <param name="messageText"></param>
		private void ShowErrorMessage(string messageText)
		{
			ShowMessage(MessageType.Error, messageText);
		}

		/// <summary>
		/// Show the message warning in the error message area.
		/// </summary>
		/// <param name="messageText"></param>
		private void ShowWarningMessage(string messageText)
		{
			ShowMessage(MessageType.Warning, messageText);
		}

		/// <summary>
		/// Show the message information in the error message area.
		/// </summary>
		/// <param name="messageText"></param>
		private void ShowInformationMessage(string messageText)
		{
			ShowMessage(MessageType.Information, messageText);
		}

		/// <summary>
		/// Show the message in the error message area.
		/// </summary>
		/// <param name="messageType"></param>
		/// <param name="messageText"></param>
		private void ShowMessage(MessageType messageType, string messageText)
		{
			// Null or whitespace text hides the message area and leaves the previous type and text
			// unchanged.
			HasMessage = !string.IsNullOrWhiteSpace(messageText);
			if (_hasMessage)
			{
				ErrorMessageType = messageType;
				MessageText = messageText;
			}
		}
		#endregion Expand Pane Logic
	}
}
