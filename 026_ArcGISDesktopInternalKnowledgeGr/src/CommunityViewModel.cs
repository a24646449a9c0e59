/*
 * Runs community detection over a link chart and shows the resulting communities and their member
 * entities in a sortable, filterable grid pane, keeping the grid selection and the link chart
 * selection in step. A pane is either created for a known layer and link chart or restored from a
 * saved CIM view; InitializeAsync resolves the link chart (waiting for LinkChartReadyEvent if
 * needed), loads the data connection and subscribes to events. UpdateCommunity runs the analysis
 * on the queued task thread, fetches display names, and InitializeCommunities decodes the flat
 * result buffer into cached community and entity models, which SortCommunitiesAsync and
 * FilterCommunitiesAsync project into CommunitiesView. Collections and selection sets are guarded
 * by _communitiesSync, computation state by _computationSync plus a run counter, and view options
 * round-trip through the ViewState property bag.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.CommunityViewModel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	internal class CommunityViewModel : LinkChartViewsBaseViewModel, ISupportCopyToClipboard,
		ISupportCustomSort, ISupportTypeFilter, ISupportSearch, IDisposable
	{
		/// <summary>
		/// Column separator for each clipboard row built by PrepareClipboardData, so pasted text
		/// splits into separate cells.
		/// </summary>
		private const string CopyPasteSeparator = "\t";
		private const string CommunityHelpId = "120003700";
		/// <summary>
		/// Keys of the ViewProperties bag: ViewState writes each of them and InitializeAsync reads
		/// them back through the same constants, so changing a key's text makes previously saved
		/// panes lose that setting.
		/// </summary>
		private const string ViewStateMapUriKey = "MapURI";
		private const string ViewStateLinkChartNameKey = "LinkChartName";
		private const string ViewStateLinkChartUriKey = "LinkChartUri";
		private const string ViewStateCommunitySortPropertyKey = "CommunitySortProperty";
		private const string ViewStateCommunitySortDirectionKey = "CommnitySortDirection";
		private const string ViewStateCommunityShowAllRecordsKey = "CommunityShowAllRecords";
		private const string ViewStateCommunityTypeFilterKey = "CommunityTypeFilter";
		private const string ViewStateCommunityIncludeDocumentsKey = "CommunityIncludeDocuments";
		private const string ViewStateCommunityDetectionMethodKey = "CommunityDetectionMethod";

		/// <summary>
		/// Used when a pane is created for a known layer and link chart (CreatePane passes both);
		/// the base gets a null CIM view, so InitializeAsync takes the branch that skips view-state
		/// restore and does not compute by itself.
		/// </summary>
		public CommunityViewModel(KnowledgeGraphLayer kgl, LinkChart linkChart)
			: base(null)
		{
			_communities = new ObservableCollection<CommunityInfoModel>();
			_communitiesCache = new Dictionary<long, CommunityInfoModel>();
			_entitiesCache = new Dictionary<(TableId, long), CommunityEntityInfoModel>();
			_selectedCommunities = new HashSet<long>();
			_selectedEntities = new HashSet<(TableId, long)>();
			_communitiesView = new List<CommunityInfoModel>();

			_computationSync = new object();
			_initializationSync = new object();
			_communitiesSync = new object();
			// Starts busy so that BlockCommunityView does not report a missing data connection
			// while the connection is still being loaded.
			_isUpdatingCommunities = true;
			_busyMessage = Properties.Resources.Lch_ViewInitializingMessage;
			_showBusyProgress = true;
			_linkChartName = string.Empty;

			// Default grid order is by entity count, largest community first.
			_communitySortPropertyName = nameof(CommunityInfoModel.EntitiesCount);
			_communitySortDirection = System.ComponentModel.ListSortDirection.Descending;

			_viewStateSync = new object();

			// Entity-type filter whose FiltersChanged event is routed through
			// _typeFilter_FiltersChanged into every community's EntityTypeFilter.
			_typeFilter = new TypeFilter(TypeFilter.NoTypeMeansAllTypesForFilterCount.No, TypeFilter.InitiallySelectType.Yes,
				InvestigationSearchScope.Entities, null, null);
			_typeFilters = new HashSet<string>();
			_typeFiltersSync = new object();

			// Defaults handed to label propagation: one solution and at most 1000 iterations.
			_countSolutions = 1;
			_countMaxIterations = 1000;
			_showPartitionsOption = true;

			_sortEntitiesAscending = true;

			_isSignedInToPortal = true;
			_serverCompatible = true;
			_canAccessWorkspace = true;

			_dockUnderMapView = true;

			_kgl = kgl;
			_linkChart = linkChart;

			// Starts the view as an empty copy; it is filled once the first computation has been
			// decoded.
			CommunitiesView = new List<CommunityInfoModel>(_communities);

			// Initialization starts immediately; the static UpdateCommunity awaits this task
			// before computing, so the data connection and event subscriptions are in place first.
			Initialization = InitializeAsync();
		}

		private ObservableCollection<CommunityInfoModel> _communities;
		/// <summary>
		/// Communities by Key, used by the selection methods to turn selected keys back into
		/// models.
		/// </summary>
		private Dictionary<long, CommunityInfoModel> _communitiesCache;
		/// <summary>
		/// One entity model per (table, row id) pair, shared by every community that contains it,
		/// so an entity appearing in several partitions carries one IsSelected flag.
		/// </summary>
		private Dictionary<(TableId, long), CommunityEntityInfoModel> _entitiesCache;
		/// <summary>
		/// Keys of the selected communities and entities; every selection method keeps these sets
		/// matching the models' IsSelected flags while holding _communitiesSync.
		/// </summary>
		private HashSet<long> _selectedCommunities;
		private HashSet<(TableId, long)> _selectedEntities;

		/// <summary>
		/// Filtered and sorted projection of _communities that the grid binds to; rebuilt by
		/// SortCommunitiesAsync and FilterCommunitiesAsync.
		/// </summary>
		private List<CommunityInfoModel> _communitiesView;
		/// <summary>
		/// Bumped at the start of every computation; a finishing run compares its captured copy
		/// with this value to tell whether a newer run has started since.
		/// </summary>
		private long _computationIndex;

		private object _computationSync;
		private object _initializationSync;
		private object _communitiesSync;

		private bool _isUpdatingCommunities;
		private string _busyMessage;
		private bool _showBusyProgress;

		private string _linkChartName;

		private string _communitySortPropertyName;
		private ListSortDirection? _communitySortDirection;

		private object _viewStateSync;

		private TypeFilter _typeFilter;
		private HashSet<string> _typeFilters;
		private object _typeFiltersSync;

		private int _countSolutions;
		private int _countMaxIterations;

		private bool _showPartitionsOption;

		private bool _sortEntitiesAscending;

		private bool _isSignedInToPortal;
		private bool _serverCompatible;
		private bool _canAccessWorkspace;

		private bool _isInSubSelectionMode;
		/// <summary>
		/// True while SelectedCommunitiesChanged pushes this view's own selection to the link
		/// chart, so OnLinkChartSelectionChanged ignores the resulting echo.
		/// </summary>
		private bool m_skipLCSelectionUpdate;
		private string _linkChartUri;
		/// <summary>
		/// Ensures only one of InitializeAsync and LinkChartReady performs the view-state
		/// initialization once both the link chart and layer are known.
		/// </summary>
		private bool _isViewStateInitializationRunning;
		/// <summary>
		/// Set when a saved type-filter list was restored; PreInitializeCommunityViewAsync consumes
		/// it once to seed the type filter selection.
		/// </summary>
		private bool _useTypeFiltersToSetTypeFilterSelection;
		private bool _showCommunityOptions;
		private bool _showPivotTable;
		private int _rngSeed;
		private bool _enableCommunitySymbology;

		/// <summary>
		/// Used when the framework restores a pane from a saved view; the link chart and layer are
		/// resolved from the view properties in InitializeAsync rather than passed in.
		/// </summary>
		public CommunityViewModel(CIMView cimView)
			: base(cimView)
		{
			_communities = new ObservableCollection<CommunityInfoModel>();
			_communitiesCache = new Dictionary<long, CommunityInfoModel>();
			_entitiesCache = new Dictionary<(TableId, long), CommunityEntityInfoModel>();
			_selectedCommunities = new HashSet<long>();
			_selectedEntities = new HashSet<(TableId, long)>();
			_communitiesView = new List<CommunityInfoModel>();

			_computationSync = new object();
			_initializationSync = new object();
			_communitiesSync = new object();
			_isUpdatingCommunities = true;
			_busyMessage = Properties.Resources.Lch_ViewInitializingMessage;
			_showBusyProgress = true;
			_linkChartName = string.Empty;

			_communitySortPropertyName = nameof(CommunityInfoModel.EntitiesCount);
			_communitySortDirection = System.ComponentModel.ListSortDirection.Descending;

			_viewStateSync = new object();

			_typeFilter = new TypeFilter(TypeFilter.NoTypeMeansAllTypesForFilterCount.No, TypeFilter.InitiallySelectType.Yes,
				InvestigationSearchScope.Entities, null, null);
			_typeFilters = new HashSet<string>();
			_typeFiltersSync = new object();

			_countSolutions = 1;
			_countMaxIterations = 1000;
			_showPartitionsOption = true;

			_sortEntitiesAscending = true;

			_isSignedInToPortal = true;
			_serverCompatible = true;
			_canAccessWorkspace = true;

			CommunitiesView = new List<CommunityInfoModel>(_communities);

			Initialization = InitializeAsync();
		}

		internal Task Initialization { get; }

		private string _searchText;
		private bool _expandAllEntities;

		private CIMWorkspaceConnection _workspaceConnection;

		private RelayCommand _refreshCommunitiesCommand;
		private RelayCommand _cancelRefreshCommunitiesCommand;
		private RelayCommand _showHelpCommand;
		private RelayCommand _sortEntitiesAscendingCommand;
		private RelayCommand _sortEntitiesDescendingCommand;
		private RelayCommand _selectAllCommand;
		private RelayCommand _setHighlightCommand;
		private RelayCommand _resetHighlightCommand;

		/// <summary>
		/// Token of the map selection subscription; ConnectEvents subscribes only while it is null
		/// and resets it after unsubscribing.
		/// </summary>
		private SubscriptionToken _onSelectionChangedToken;

		private KnowledgeGraphLayer _kgl;
		private LinkChart _linkChart;

		/// <summary>
		/// Cancellation source of the running computation, taken from its progressor source;
		/// CancelRefreshCommunitiesCommand cancels it and only the latest run sets it back to null.
		/// </summary>
		private CancellationTokenSource _cts;

		/// <summary>
		/// For a restored pane, reads every saved setting first, then either finishes
		/// initialization and computes at once when the link chart is available, or waits for
		/// LinkChartReady and shows a prompt; a directly created pane just loads its connection.
		/// </summary>
		protected override async Task InitializeAsync()
		{
			await base.InitializeAsync();

			if (_cimView != null)
			{
				try
				{
					if (_cimView is CIMGenericView cv)
					{
						// The saved name is kept so the caption can be shown even before the link
						// chart itself is available.
						if (cv.ViewProperties.ContainsKey(ViewStateLinkChartNameKey)) _linkChartName = (string)cv.ViewProperties[ViewStateLinkChartNameKey];

						if (cv.ViewProperties.ContainsKey(ViewStateLinkChartUriKey))
						{
							_linkChartUri = (string)cv.ViewProperties[ViewStateLinkChartUriKey];

							lock (_viewStateSync)
							{
								// Resolved under the lock because LinkChartReady may fill the same
								// fields concurrently from the event thread.
								_linkChart = KnowledgeGraphModule.GetLinkChartByUri(_linkChartUri);
								if (_linkChart != null)
									_kgl = KnowledgeGraphModule.MappingInternal.GetLayer(_linkChart.URI) as KnowledgeGraphLayer;
								// If either object is not available yet, initialization is
								// completed later by LinkChartReady when the matching link chart
								// reports ready.
								if ((_linkChart == null) || (_kgl == null))
									LinkChartReadyEvent.Subscribe(LinkChartReady);
							}
						}

						if (cv.ViewProperties.ContainsKey(ViewStateCommunitySortPropertyKey)) _communitySortPropertyName = (string)cv.ViewProperties[ViewStateCommunitySortPropertyKey];
						if (cv.ViewProperties.ContainsKey(ViewStateCommunitySortDirectionKey))
							_communitySortDirection = (ListSortDirection?)cv.ViewProperties[ViewStateCommunitySortDirectionKey];

						if (cv.ViewProperties.ContainsKey(ViewStateCommunityShowAllRecordsKey))
						{
							var sr = (bool)cv.ViewProperties[ViewStateCommunityShowAllRecordsKey];
							SetShowRecordFilters(sr);
						}

						if (cv.ViewProperties.ContainsKey(ViewStateCommunityIncludeDocumentsKey))
							_includeDocuments = (bool)cv.ViewProperties[ViewStateCommunityIncludeDocumentsKey];

						if (cv.ViewProperties.ContainsKey(ViewStateCommunityDetectionMethodKey))
							_communityDetectionMethod = (CommunityDetectionAlgorithm)cv.ViewProperties[ViewStateCommunityDetectionMethodKey];

						if (cv.ViewProperties.ContainsKey(ViewStateCommunityTypeFilterKey))
						{
							// The saved filter is one space-joined string (see ViewState), so a
							// type name containing a space comes back as two entries.
							var f = ((string)cv.ViewProperties[ViewStateCommunityTypeFilterKey]).Split(' ');
							lock (_typeFiltersSync)
							{
								_typeFilters = new HashSet<string>(f);
							}

							_useTypeFiltersToSetTypeFilterSelection = true;
						}

						// Decides under the lock whether this call performs initialization: it
						// does so only if both objects are known and LinkChartReady has not
						// already claimed the run.
						var plannedInit = false;
						lock (_viewStateSync)
						{
							if (_linkChart != null && _kgl != null && !_isViewStateInitializationRunning)
							{
								plannedInit = true;
								_isViewStateInitializationRunning = true;
							}
						}
						if (plannedInit)
						{
							await SetMapURI(KGLMapPath);

							// Computation starts only when the data connection loaded; otherwise
							// the pane stays blocked with the invalid-connection message.
							var success = await PreInitializeCommunityViewAsync();
							if (success)
								await UpdateCommunity(_kgl, _linkChart).ConfigureAwait(false);
						}
						else
						{
							// The link chart is not ready: show the caption from the saved name
							// and, unless that link chart's map pane is already active, ask the
							// user to activate it and watch for pane changes.
							Caption = string.Format(Properties.Resources.Lch_CommunityViewCaption, _linkChartName);
							TabTooltip = string.Format(Properties.Resources.Lch_CommunityNodesCaption, _linkChartName);
							if (!(FrameworkApplication.Panes.ActivePane is MapPaneViewModel p && p.Caption == _linkChartName))
							{
								ActivePaneChangedEvent.Subscribe(ActivePaneChanged, false);
								ShowBusyProgress = false;
								BusyMessage = Properties.Resources.Lch_ActivateAssociatedLinkChart;
							}
						}
					}
				}
				catch (Exception e)
				{
					Trace.WriteLine("Failed to open community view from viewstate: " + e.Message);
					// Any failure while restoring closes the pane instead of leaving it half
					// initialized.
					FrameworkApplication.Panes.ClosePane(InstanceID);
				}
			}
			else
			{
				// Direct creation only prepares the view; the computation is started by whoever
				// called the static UpdateCommunity.
				await SetMapURI(KGLMapPath);

				await PreInitializeCommunityViewAsync();
			}
		}

		/// <summary>
		/// Drops every subscription this view may hold, including the pending LinkChartReady and
		/// ActivePaneChanged handlers from a view-state restore.
		/// </summary>
		protected override async Task UninitializeAsync()
		{
			await base.UninitializeAsync();
			LinkChartReadyEvent.Unsubscribe(LinkChartReady);
			ActivePaneChangedEvent.Unsubscribe(ActivePaneChanged);
			ConnectEvents(false);
		}

		public override ArcGIS.Core.CIM.CIMView ViewState
		{
			get
			{
				// Builds a fresh property bag each time the framework asks for the view state.
				CIMGenericView cimView = new CIMGenericView { ViewType = KnowledgeGraphConstants.CommunityViewID };
				cimView.ViewProperties = new Dictionary<string, object>();
				cimView.InstanceID = this.InstanceID;
				CIMGenericView cimExtPane = cimView;
				cimExtPane.ViewProperties.Add(ViewStateMapUriKey, this.MapURI ?? string.Empty);
				// Falls back to the values read from the previous view state when the link chart
				// never loaded, so saving again does not lose them.
				cimExtPane.ViewProperties.Add(ViewStateLinkChartNameKey, _linkChart?.Name ?? _linkChartName);
				cimExtPane.ViewProperties.Add(ViewStateLinkChartUriKey, _linkChart?.URI ?? _linkChartUri);
				cimExtPane.ViewProperties.Add(ViewStateCommunitySortPropertyKey, _communitySortPropertyName);
				// Stored as a nullable direction; null means unsorted and is restored as such.
				cimExtPane.ViewProperties.Add(ViewStateCommunitySortDirectionKey, _communitySortDirection);
				cimExtPane.ViewProperties.Add(ViewStateCommunityShowAllRecordsKey, this.ShowAllRecords);
				cimExtPane.ViewProperties.Add(ViewStateCommunityIncludeDocumentsKey, _includeDocuments);
				cimExtPane.ViewProperties.Add(ViewStateCommunityDetectionMethodKey, _communityDetectionMethod);
				lock (_typeFiltersSync)
				{
					// Type filters are saved space-joined and split on spaces in InitializeAsync.
					cimExtPane.ViewProperties.Add(ViewStateCommunityTypeFilterKey, string.Join(" ", this._typeFilters.ToArray()));
				}

				return cimExtPane;
			}
		}

		/// <summary>
		/// Completes a deferred view-state restore once the saved link chart becomes ready; both
		/// the link chart URI and the layer URI must match the saved URI.
		/// </summary>
		private async void LinkChartReady(LinkChartReadyEventArgs args)
		{
			try
			{
				if ((args.LinkChart.URI == _linkChartUri) && (args.KnowledgeGraphLayer.URI == _linkChartUri))
				{
					LinkChartReadyEvent.Unsubscribe(LinkChartReady);

					bool lockedInitRunning = false;
					lock (_viewStateSync)
					{
						// Fills in only what InitializeAsync could not resolve, and claims the
						// initialization run through the same flag and lock so it never runs
						// twice.
						if ((_linkChart == null) || (_kgl == null))
						{
							_linkChart = args.LinkChart;
							_kgl = args.KnowledgeGraphLayer;

							if (!_isViewStateInitializationRunning)
							{
								lockedInitRunning = true;
								_isViewStateInitializationRunning = true;
							}
						}
					}
					if (lockedInitRunning)
					{
						await SetMapURI(KGLMapPath);
						var success = await PreInitializeCommunityViewAsync();
						if (success)
						{
							await UpdateCommunity(_kgl, _linkChart).ConfigureAwait(false);
						}
					}
				}
			}
			catch (Exception e)
			{
				Trace.WriteLine("Failed to initialize CommunityViewModel: " + e.Message);
			}
		}

		/// <summary>
		/// Only switches the busy overlay back from the activation prompt to the initializing
		/// message; the computation itself still waits for LinkChartReady.
		/// </summary>
		private void ActivePaneChanged(PaneEventArgs args)
		{
			if (FrameworkApplication.Panes.ActivePane is MapPaneViewModel p && p.Caption == _linkChartName)
			{
				ActivePaneChangedEvent.Unsubscribe(ActivePaneChanged);

				ShowBusyProgress = true;
				BusyMessage = Properties.Resources.Lch_ViewInitializingMessage;
			}
		}

		/// <summary>
		/// Queries the link chart's data connection XML on the queued task thread, then
		/// deserializes it and converts it to the workspace connection used by the type filter and
		/// the portal checks.
		/// </summary>
		private async Task UpdateDataConnectionAsync()
		{
			string linkChartDataConnXML = string.Empty;
			await QueuedTask.Run(() =>
			{
				var linkChartRef = _linkChart.ToLinkChartStruct();
				linkChartDataConnXML = KnowledgeGraphModule.KnowledgeLinkChartService.QueryLinkChartDataConnection(ref linkChartRef);
			});

			var cimDataConnection = XmlUtil.DeserializeXML<CIMDataConnection>(linkChartDataConnXML);
			_workspaceConnection = Utilities.DataConnectionHelper.GetWorkspaceConnectionFromKGDataConnection(cimDataConnection);
		}

		/// <summary>
		/// Returns false when the data connection cannot be loaded; busy is then turned off, so
		/// with no connection BlockCommunityView becomes true and BlockMessage shows the
		/// invalid-connection text.
		/// </summary>
		private async Task<bool> PreInitializeCommunityViewAsync()
		{
			bool failed = false;
			try
			{
				await UpdateDataConnectionAsync();
			}
			catch (Exception)
			{
				failed = true;
			}
			if (failed)
			{
				ToggleBusyState(false, string.Empty);
				NotifyPropertyChanged(() => BlockCommunityView);
				NotifyPropertyChanged(() => BlockMessage);
				return false;
			}

			// Null lets the type filter keep its own selection; the saved set is applied only on
			// the first initialization after a restore.
			HashSet<string> typeFilters = null;
			if (_useTypeFiltersToSetTypeFilterSelection)
			{
				_useTypeFiltersToSetTypeFilterSelection = false;
				lock (_typeFiltersSync)
				{
					typeFilters = new HashSet<string>(_typeFilters);
				}
			}
			_typeFilter.UpdateConnection(_workspaceConnection, typeFilters);

			// Marks the communities out of date on the link chart until the first computation
			// finishes.
			IsDataOutOfSync = true;
			Caption = string.Format(Properties.Resources.Lch_CommunityViewCaption, _linkChart.Name);
			TabTooltip = string.Format(Properties.Resources.Lch_CommunityNodesCaption, _linkChart.Name);

			// Not awaited; with initView false this only renumbers and raises notifications for
			// the current view.
			SortCommunitiesAsync(false);
			NotifyPropertyChanged(() => IncludeDocuments);
			NotifyPropertyChanged(() => CommunityDetectionMethod);
			NotifyPropertyChanged(() => ShowAllRecords);
			NotifyPropertyChanged(() => ShowSelectedRecords);
			SetSelectionBrushFromCIMColor(SelectionEnvironment.DefaultColor);

			// Lets WPF bindings read _communities while background threads change it under
			// _communitiesSync.
			BindingOperations.EnableCollectionSynchronization(_communities, _communitiesSync);

			// Subscriptions are made only after the connection exists, since several handlers use
			// _workspaceConnection and _linkChart.
			ConnectEvents(true);
			ToggleBusyState(false, string.Empty);
			// Not awaited; portal and server flags are updated asynchronously and may block the
			// view afterwards.
			CheckPortalAndServer();
			return true;
		}

		/// <summary>
		/// Marks the communities stale when an edit touched this link chart and recomputes
		/// immediately when auto sync is on.
		/// </summary>
		private async Task EditCompleted(EditCompletedEventArgs args)
		{
			if (await Utilities.CheckHaveEditsAffectedTargetLinkChart(args, _linkChart))
			{
				IsDataOutOfSync = true;
				if (IsDataOutOfSync && IsAutoSyncCommunities)
				{
					// The inner UpdateCommunity task is started but not awaited, so this handler
					// returns once the recomputation has been launched.
					await Task.Run(() =>
				   {
					   UpdateCommunity(_kgl, _linkChart); //Auto Sync fired from EditCompleted
				   });
				}
			}
		}

		/// <summary>
		/// Resets workspace access first, then refreshes sign-in, access and server compatibility
		/// only when the changed portal is the one serving this connection; any exception leaves
		/// the last known values.
		/// </summary>
		private async void OnPortalSignOnChanged(PortalSignOnChangedEventArgs obj)
		{
			_canAccessWorkspace = true;
			try
			{
				if (await Utilities.IsConnectedToPortalWithKGS(_workspaceConnection.ToXml(), obj?.Portal?.PortalUri))
				{
					await Task.Delay(300);
					IsSignedInToPortal = await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() => Utilities.IsConnectedToAssociatedPortal(_workspaceConnection.ToXml())) ?? false;
					CanAccessWorkspace = await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() => KnowledgeGraphModule.KGService_CanAccessAssociatedPortal(_workspaceConnection.ToXml()));
					if (IsSignedInToPortal)
						ServerCompatible = await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() => KnowledgeGraphModule.GetServerCompatibleState(_workspaceConnection));
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Topology changes on the link chart make the communities stale; with auto sync on, a
		/// recomputation is launched on the thread pool without being awaited.
		/// </summary>
		private void OnLinkChartTopologyChanged(object sender, EventArgs e)
		{
			IsDataOutOfSync = true;
			if (IsAutoSyncCommunities)
			{
				Task.Run(() =>
				{
					UpdateCommunity(_kgl, _linkChart); // Auto Sync fired from LinkChart Topology Change
				});
			}
		}

		/// <summary>
		/// Mirrors a link chart selection change into the grid; events for other maps and the echo
		/// of this view's own selection push are ignored.
		/// </summary>
		private async void OnLinkChartSelectionChanged(MapSelectionChangedEventArgs obj)
		{
			if (obj.Map == null) { return; }
			if (obj.Map.URI != KGLMapPath) { return; }

			if (m_skipLCSelectionUpdate) { return; }

			// Returns the selection encoded as repeated groups of table id, row count and row ids,
			// the layout DoUpdateSelectionFromLinkChart decodes.
			var selection = await KnowledgeGraphModule.GetModule().GetLinkChartSelectionAsEncodedArrayAsync(_kgl, 5);
			lock (_communitiesSync)
			{
				DoUpdateSelectionFromLinkChart(selection);
			}
			if (ShowSelectedRecords)
			{
				// The filter is rebuilt on the UI thread when only selected rows are shown, since
				// the selection just changed.
				Application.Current.Dispatcher.Invoke(() =>
				{
					UpdateFilter(true);
				});
			}
			NotifyPropertyChanged(() => SelectedCountStatusText);
			NotifyPropertyChanged(() => TotalCountStatusText);
		}

		/// <summary>
		/// Caller must hold _communitiesSync. Clears all selection, then decodes groups: for [0, 2,
		/// 10, 11, 1, 1, 7] it selects rows 10 and 11 of table 0 and row 7 of table 1; rows that
		/// are not in the entity cache are skipped.
		/// </summary>
		private void DoUpdateSelectionFromLinkChart(long[] selection)
		{
			foreach (long k in _selectedCommunities)
			{
				_communitiesCache[k].IsSelected = false;
			}
			_selectedCommunities.Clear();
			
			foreach ((TableId, long) k in _selectedEntities)
			{
				_entitiesCache[k].IsSelected = false;
			}
			_selectedEntities.Clear();

			if (selection != null)
			{
				long i = 0;
				while (i < selection.Length)
				{
					TableId tableId = (TableId)selection[i++];
					long count = selection[i++];
					for (int j = 0; j < count; j++)
					{
						long rowId = selection[i + j];
						(TableId tableId, long rowId) key = (tableId, rowId);
						if (_entitiesCache.TryGetValue(key, out CommunityEntityInfoModel entity))
						{
							entity.IsSelected = true;
							_selectedEntities.Add(key);
						}
					}
					// Skips over the row ids just read so i points at the next group's table id.
					i += count;
				}

				// A community becomes selected when it contains any selected entity; since entity
				// models are shared, an entity in several partitions selects every community
				// holding it.
				foreach ((TableId, long) key in _selectedEntities)
				{
					foreach (CommunityInfoModel c in _communitiesCache.Values.Where(com => com.Entities.FirstOrDefault(ent => ent.Key.Item1 == key.Item1 && ent.Key.Item2 == key.Item2) != null))
					{
						c.IsSelected = true;
						if (!_selectedCommunities.Contains(c.Key))
							_selectedCommunities.Add(c.Key);
					}
				}
			}
		}

		/// <summary>
		/// Map URI of the layer; used to match selection events and to find the pane for a link
		/// chart. Null until the layer is resolved.
		/// </summary>
		private string KGLMapPath => _kgl?.Map?.URI;

		/// <summary>
		/// Decodes the analysis output. communities holds the partition count, then per partition a
		/// label count and, per label, the label, an entry count and entry indices; entry e maps to
		/// table tableOids[2e] and row tableOids[2e+1], type typeIndexToTypeName[typeIndices[e]]
		/// and name displayNames[e].
		/// </summary>
		public void InitializeCommunities(long[] tableOids, int[] typeIndices, string[] typeIndexToTypeName,
			long[] communities, string[] displayNames)
		{
			// Runs on the thread pool and is not awaited by UpdateCommunity, which returns while
			// decoding is still in progress.
			Task.Run(async () =>
			{
				// The link chart selection is read before taking the locks and re-applied to the
				// rebuilt models at the end.
				var selection = await KnowledgeGraphModule.GetModule().GetLinkChartSelectionAsEncodedArrayAsync(_kgl, 5);
				lock (_initializationSync)
				{
					// Lock order is _initializationSync then _communitiesSync; other code taking
					// both must use the same order.
					lock (_communitiesSync)
					{
						try
						{
							_communitiesCache.Clear();
							_selectedCommunities.Clear();
							_entitiesCache.Clear();
							_selectedEntities.Clear();
							_communities.Clear();

							var typeFilters = _typeFilter.GetTypeFilters();

							List<CommunityInfoModel> comms = new List<CommunityInfoModel>();
							// Gives each raw label a compact id per partition, used as the
							// community's displayed Id.
							var reformatedCommunities = BuildCommunityLabelToCommunityId(communities);
							long communityId = 0;
							int i = 0;
							long communityCount = communities[i++];
							for (int labelIndex = 0; labelIndex < communityCount; labelIndex++)
							{
								int[] uniqueValueCounter = new int[tableOids.Length];
								long labelCount = communities[i++];
								for (long j = 0; j < labelCount; j++)
								{
									long label = communities[i++];
									long id = reformatedCommunities[labelIndex][label];
									// communityId runs across all partitions and becomes the
									// unique Key; labelIndex is the partition and id the compacted
									// label within it.
									CommunityInfoModel community = new CommunityInfoModel(communityId, labelIndex, id, ShowPartitions);
									long eltCount = communities[i++];
									for (long entryIndex = 0; entryIndex < eltCount; entryIndex++)
									{
										long entryId = communities[i++];
										uniqueValueCounter[entryId]++;
										long ent1 = tableOids[2L * entryId + 0];
										long ent2 = tableOids[2L * entryId + 1];
										var key = ((TableId)ent1, ent2);
										CommunityEntityInfoModel entity;
										// Reuses the cached model so an entity present in several
										// partitions stays one object.
										if (_entitiesCache.ContainsKey(((TableId)ent1, ent2)))
											entity = _entitiesCache[((TableId)ent1, ent2)];
										else
										{
											entity = new CommunityEntityInfoModel(key)
											{
												DisplayName = displayNames[entryId],
												TypeName = typeIndexToTypeName[typeIndices[entryId]]
											};
											_entitiesCache.Add(entity.Key, entity);
										}
										community.AddEntity(entity);
									}
									// New communities inherit the current type filter, search text
									// and entity sort order so they match communities already
									// shown.
									community.EntityTypeFilter = typeFilters;
									community.EntityFilter = _searchText;
									community.EntitySortDirection = _sortEntitiesAscending ? ListSortDirection.Ascending : ListSortDirection.Descending;
									comms.Add(community);
									communityId++;
									// ShowAllItems is applied on the UI thread, queued rather than
									// waited for.
									Application.Current.Dispatcher.InvokeAsync(() =>
									{
										community.ShowAllItems = _expandAllEntities;
									}, System.Windows.Threading.DispatcherPriority.Normal);
								}
							}
							// Every buffer value must be consumed exactly; a mismatch throws and
							// leaves the rebuilt models unpublished, while the finally block still
							// clears the busy state.
							if (i != communities.Length)
								throw new Exception("Unexpected communities length (2)");

							foreach (CommunityInfoModel c in comms)
								_communitiesCache.Add(c.Key, c);

							// A new collection replaces the old one rather than being filled in
							// place.
							_communities = new ObservableCollection<CommunityInfoModel>(comms);

							DoUpdateSelectionFromLinkChart(selection);

							OnInitializationFinished();

							NotifyPropertyChanged(() => SelectedCountStatusText);
							NotifyPropertyChanged(() => TotalCountStatusText);
							NotifyPropertyChanged(() => ShowPartitions);
						}
						finally
						{
							ToggleBusyState(false, string.Empty);
							IsDataOutOfSync = false;
						}
					}
					// Runs after releasing _communitiesSync because the filter takes that lock
					// itself on another thread.
					UpdateFilter(ShowSelectedRecords);
				}
			}).ConfigureAwait(false);
		}

		/// <summary>
		/// Maps each partition's raw labels to ids 0, 1, 2, … in ascending label order. For labels
		/// 9 and 5 in one partition, sorting gives 5, 9, so 5 becomes 0 and 9 becomes 1. Validates
		/// the buffer length the same way InitializeCommunities does.
		/// </summary>
		private List<Dictionary<long, long>> BuildCommunityLabelToCommunityId(long[] communitiesBuffer)
		{
			var communities = new List<Dictionary<long, long>>();
			long i = 0;
			long communityCount = communitiesBuffer[i++];
			for (long labelIndex = 0; labelIndex < communityCount; labelIndex++)
			{
				long localCounter = 0;
				HashSet<long> ids = new HashSet<long>();
				Dictionary<long, long> hash = new Dictionary<long, long>();
				List<long> keys = new List<long>();
				long labelCount = communitiesBuffer[i++];
				for (long j = 0; j < labelCount; j++)
				{
					long label = communitiesBuffer[i++];
					keys.Add(label);
					long eltCount = communitiesBuffer[i++];
					// Only labels are needed here, so the entry indices of each label are skipped.
					i += eltCount; // skip all id uses ...
				}
				long[] arr = keys.ToArray();
				Array.Sort(arr);

				foreach (var key in arr)
				{
					// ids only ever holds counters already handed out, so each key simply gets the
					// next unused value.
					while (ids.Contains(localCounter))
						localCounter++;
					ids.Add(localCounter);
					hash.Add(key, localCounter);
				}
				communities.Add(hash);
			}
			if (i != communitiesBuffer.Length)
				throw new Exception("Unexpected communities length (2)");
			return communities;
		}

		public TypeFilter TypeFilter => _typeFilter;

		public ObservableCollection<CommunityInfoModel> Communities => _communities;

		/// <summary>
		/// Only the constructors use the setter; sorting and filtering write _communitiesView
		/// directly and raise the notification by name.
		/// </summary>
		public List<CommunityInfoModel> CommunitiesView
		{
			get => _communitiesView;
			private set
			{
				_communitiesView = value;
				NotifyPropertyChanged();
				ListSortInfo = new ListSortInfo { SortMember = _communitySortPropertyName, SortDirection = _communitySortDirection };
			}
		}

		/// <summary>
		/// Items the base grid logic sees, i.e. the visible and sorted communities.
		/// </summary>
		public override List<object> AllItems => _communitiesView.OfType<object>().ToList();

		/// <summary>
		/// Refreshes the view and status counts, then encodes the selected entities as groups of
		/// table id, count and row ids in TableId enum order (for example [t, 2, 3, 8] for rows 3
		/// and 8 of table t) and pushes them to the link chart.
		/// </summary>
		private async void SelectedCommunitiesChanged()
		{
			if (ShowSelectedRecords)
			{
				UpdateFilter(true);
			}
			NotifyPropertyChanged(() => SelectedCountStatusText);
			NotifyPropertyChanged(() => TotalCountStatusText);

			List<long> linkChartSelection = new List<long>();

			lock (_communitiesSync)
			{
				foreach (TableId currentTableId in Enum.GetValues(typeof(TableId)))
				{
					int pos = -1;
					int count = 0;
					foreach ((TableId, long) key in _selectedEntities)
					{
						(TableId tableId, long rowId) = key;
						if (tableId == currentTableId)
						{
							if (pos < 0)
							{
								linkChartSelection.Add((long)tableId);
								// pos remembers where the count placeholder sits so it can be
								// filled once the group's rows have been counted.
								pos = linkChartSelection.Count;
								linkChartSelection.Add(0);
							}
							count++;
							linkChartSelection.Add(rowId);
						}
					}
					if (pos >= 0)
						linkChartSelection[pos] = count;
				}
			}

			// The push is made on the queued task thread, with m_skipLCSelectionUpdate raised for
			// its duration.
			await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
			{
				// the resulting selection change reaches OnLinkChartSelectionChanged, so skip the update there
				m_skipLCSelectionUpdate = true;

				bool hasFailed = false;
				try
				{
					var linkChartRef = _linkChart.ToLinkChartStruct();
					KnowledgeGraphModule.KnowledgeLinkChartService.SelectFromOIDs(ref linkChartRef, linkChartSelection.ToArray());
				}
				catch (Exception)
				{
					hasFailed = true;
				}
				finally
				{
					m_skipLCSelectionUpdate = false;
				}
			}).ConfigureAwait(false);
		}

		#region ICommunityViewModel

		public Brush SelectionBrush { get => _selectionBrush; set { _selectionBrush = value; NotifyPropertyChanged(() => SelectionBrush); } }

		public bool IsDataOutOfSync
		{
			// Stale only when a link chart exists and reports its communities as not up to date;
			// with no link chart this reads false.
			get => _linkChart is { CommunityIsUpToDate: false };
			set
			{
				if (_linkChart != null)
				{
					_linkChart.CommunityIsUpToDate = !value;
				}
				NotifyPropertyChanged(() => IsDataOutOfSync);
				NotifyPropertyChanged(() => OutOfSyncMessage);
			}
		}

		public string OutOfSyncMessage =>
			IsDataOutOfSync ? Properties.Resources.Lch_CommunitiesOutOfSyncWarningMessage : Properties.Resources.Lch_CommunitiesUpToDateMessage;

		/// <summary>
		/// Counts are formatted with group separators, e.g. 12345 becomes "12,345" in an en-US
		/// culture.
		/// </summary>
		public string SelectedCountStatusText => _selectedCommunities.Count.ToString("N0");

		/// <summary>
		/// Counts the visible rows, so it drops when filters hide communities.
		/// </summary>
		public string TotalCountStatusText => CommunitiesView.Count.ToString("N0");

		public bool IsUpdatingCommunities => _isUpdatingCommunities;

		public string BusyMessage { get => _busyMessage; set { _busyMessage = value; NotifyPropertyChanged(() => BusyMessage); } }

		public bool ShowBusyProgress { get => _showBusyProgress; set { _showBusyProgress = value; NotifyPropertyChanged(() => ShowBusyProgress); } }

		/// <summary>
		/// Changing whether documents take part starts a full recomputation on the thread pool.
		/// </summary>
		public bool IncludeDocuments
		{
			get => _includeDocuments;
			set
			{
				if (_includeDocuments != value)
				{
					_includeDocuments = value;
					NotifyPropertyChanged(() => IncludeDocuments);
					Task.Run(() =>
					{
						UpdateCommunity(_kgl, _linkChart); // Fired from IncludeDocuments setter
					});
				}
			}
		}

		/// <summary>
		/// Turning auto sync on while the data is stale recomputes at once; turning it off only
		/// stops later automatic runs.
		/// </summary>
		public bool IsAutoSyncCommunities
		{
			get => _isAutoSyncCommunities;
			set
			{
				if(value != _isAutoSyncCommunities)
				{
					_isAutoSyncCommunities = value;
					NotifyPropertyChanged(() => IsAutoSyncCommunities);
					if (_isAutoSyncCommunities && IsDataOutOfSync)
					{
						Task.Run(() =>
						{
							UpdateCommunity(_kgl, _linkChart); //Auto Sync fired from IsAutoSyncCommunities setter
						});
					}
				}
			}
		}

		/// <summary>
		/// Changing the algorithm also changes ShowPartitions and starts a recomputation.
		/// </summary>
		public CommunityDetectionAlgorithm CommunityDetectionMethod
		{
			get => _communityDetectionMethod;
			set
			{
				if (value != _communityDetectionMethod)
				{
					_communityDetectionMethod = value;
					NotifyPropertyChanged(() => CommunityDetectionMethod);
					NotifyPropertyChanged(() => ShowPartitions);
					Task.Run(() =>
					{
						UpdateCommunity(_kgl, _linkChart);  // Fired from CommunityDetectionMethod setter
					});
				}
			}
		}

		public bool ShowCommunityOptions
		{
			get => _showCommunityOptions;
			set
			{
				if (value != _showCommunityOptions)
				{
					_showCommunityOptions = value;
					NotifyPropertyChanged(() => ShowCommunityOptions);
				}
			}
		}

		public bool ShowPivotTable
		{
			get => _showPivotTable;
			set
			{
				if (value != _showPivotTable)
				{
					_showPivotTable = value;
					NotifyPropertyChanged(() => ShowPivotTable);
				}
			}
		}

		/// <summary>
		/// Partitions exist only for label propagation, which can return more than one solution.
		/// </summary>
		public bool ShowPartitions => _communityDetectionMethod == CommunityDetectionAlgorithm.LabelPropagation && _showPartitionsOption;

		/// <summary>
		/// These label propagation settings are only read by the next computation; changing them
		/// does not start one.
		/// </summary>
		public int CountSolutions
		{
			get => _countSolutions;
			set
			{
				if (value != _countSolutions)
				{
					_countSolutions = value;
					NotifyPropertyChanged(() => CountSolutions);
				}
			}
		}
		public int CountMaxIterations
		{
			get => _countMaxIterations;
			set
			{
				if (value != _countMaxIterations)
				{
					_countMaxIterations = value;
					NotifyPropertyChanged(() => CountMaxIterations);
				}
			}
		}

		public int RngSeed
		{
			get => _rngSeed;
			set
			{
				if (value != _rngSeed)
				{
					_rngSeed = value;
					NotifyPropertyChanged(() => RngSeed);
				}
			}
		}

		public bool ShowPartitionsOption
		{
			get => _showPartitionsOption;
			set
			{
				if (value != _showPartitionsOption)
				{
					_showPartitionsOption = value;
					NotifyPropertyChanged(() => ShowPartitionsOption);
					NotifyPropertyChanged(() => ShowPartitions);
				}
			}
		}

		public bool EnableCommunitySymbology
		{
			get => _enableCommunitySymbology;
			set
			{
				if (value != _enableCommunitySymbology)
				{
					_enableCommunitySymbology = value;
					NotifyPropertyChanged(() => EnableCommunitySymbology);
				}
			}
		}

		/// <summary>
		/// Each change reapplies the search text to every community and then refilters the grid.
		/// </summary>
		public string SearchText
		{
			get => _searchText;
			set
			{
				_searchText = value;
				NotifyPropertyChanged(() => SearchText);
				UpdateEntityFilter();
			}
		}

		/// <summary>
		/// Expands or collapses every community's entity list.
		/// </summary>
		public bool ExpandAllEntities
		{
			get => _expandAllEntities;
			set
			{
				_expandAllEntities = value;
				NotifyPropertyChanged(() => ExpandAllEntities);
				UpdateEntityExpansionState();
			}
		}

		public bool IsSignedInToPortal
		{
			get => _isSignedInToPortal;
			set
			{
				_isSignedInToPortal = value;
				NotifyPropertyChanged(() => IsSignedInToPortal);
				NotifyPropertyChanged(() => BlockCommunityView);
				NotifyPropertyChanged(() => BlockMessage);
			}
		}

		public bool ServerCompatible { get => _serverCompatible; set
			{
				SetProperty(ref _serverCompatible, value);
				NotifyPropertyChanged(() => BlockCommunityView);
				NotifyPropertyChanged(() => BlockMessage);
			} }
		public bool CanAccessWorkspace { get => _canAccessWorkspace; set
			{
				_canAccessWorkspace = value;
				NotifyPropertyChanged(() => CanAccessWorkspace);
				NotifyPropertyChanged(() => BlockCommunityView);
				NotifyPropertyChanged(() => BlockMessage);
			} }
		/// <summary>
		/// A missing connection blocks the view only when not busy, so during the initial load the
		/// busy overlay shows instead of an error.
		/// </summary>
		public bool BlockCommunityView => (!IsSignedInToPortal || !ServerCompatible || (_workspaceConnection == null && !IsUpdatingCommunities) || !CanAccessWorkspace);
		/// <summary>
		/// Reports the first blocking reason in order: invalid connection, not signed in,
		/// incompatible server, unreachable service; null when nothing blocks.
		/// </summary>
		public string BlockMessage => _workspaceConnection == null && !IsUpdatingCommunities ? Resources.SAFP_InvalidDataConnection
				  : !IsSignedInToPortal ? Resources.SignIntoPortal
				  : !ServerCompatible ? Resources.ServerIncompatible
				  : !CanAccessWorkspace ? Resources.ErrorMessage_ServiceUnreachable
				  : null;

		public bool IsInSubSelectionMode
		{
			get => _isInSubSelectionMode;
			set
			{
				_isInSubSelectionMode = value;
				NotifyPropertyChanged(() => IsInSubSelectionMode);
			}
		}

		/// <summary>
		/// Selects every community in _communities, including ones hidden by filters, together with
		/// its entities, then pushes the selection to the link chart.
		/// </summary>
		public override void SelectAll()
		{
			Task.Run(() =>
			{
				lock (_communitiesSync)
				{
					foreach (CommunityInfoModel com in _communities)
					{
						com.IsSelected = true;
						_selectedCommunities.Add(com.Key);
						foreach (CommunityEntityInfoModel ent in com.Entities)
						{
							ent.IsSelected = true;
							_selectedEntities.Add(ent.Key);
						}
					}
				}
				SelectedCommunitiesChanged();
			}).ConfigureAwait(false);
		}

		/// <summary>
		/// Inverts each community's selection and makes its entities follow it, rebuilding both
		/// selection sets from the new flags.
		/// </summary>
		public override void SwitchSelection()
		{
			Task.Run(() =>
			{
				lock (_communitiesSync)
				{
					_selectedCommunities.Clear();
					_selectedEntities.Clear();
					foreach (CommunityInfoModel com in _communities)
					{
						com.IsSelected = !com.IsSelected;
						if (com.IsSelected)
							_selectedCommunities.Add(com.Key);
						foreach (CommunityEntityInfoModel ent in com.Entities)
						{
							ent.IsSelected = com.IsSelected;
							if (ent.IsSelected)
								_selectedEntities.Add(ent.Key);
						}
					}
				}
				SelectedCommunitiesChanged();
			}).ConfigureAwait(false);
		}

		/// <summary>
		/// Deselects the selected communities and their entities, then empties both sets and syncs
		/// the link chart.
		/// </summary>
		public override void ClearSelection()
		{
			Task.Run(() =>
			{
				lock (_communitiesSync)
				{
					foreach (long id in _selectedCommunities)
					{
						_communitiesCache[id].IsSelected = false;
						foreach (CommunityEntityInfoModel ent in _communitiesCache[id].Entities)
						{
							ent.IsSelected = false;
						}
					}
					_selectedCommunities.Clear();
					_selectedEntities.Clear();
				}
				SelectedCommunitiesChanged();
			}).ConfigureAwait(false);
		}

		/// <summary>
		/// Items are community keys; non-long items are ignored. Add, remove and invert change
		/// whole communities, with all their entities following the community.
		/// </summary>
		public override void UpdateSelection(List<object> selection, SelectionOperation selectionOperation)
		{
			Task.Run(() =>
			{
				lock (_communitiesSync)
				{
					if (selectionOperation == SelectionOperation.NewSelection)
					{
						// A new selection first clears every currently selected community and its
						// entities.
						foreach (long id in _selectedCommunities)
						{
							_communitiesCache[id].IsSelected = false;
							foreach (CommunityEntityInfoModel ent in _communitiesCache[id].AllEntities)
							{
								ent.IsSelected = false;
							}
						}
						_selectedCommunities.Clear();
						_selectedEntities.Clear();
					}

					foreach (long i in selection.OfType<long>())
					{
						switch (selectionOperation)
						{
							case SelectionOperation.NewSelection:
							case SelectionOperation.AddSelection:
								_communitiesCache[i].IsSelected = true;
								_selectedCommunities.Add(i);
								foreach (CommunityEntityInfoModel ent in _communitiesCache[i].AllEntities)
								{
									ent.IsSelected = true;
									_selectedEntities.Add(ent.Key);
								}
								break;
							case SelectionOperation.InvertSelection:
								_communitiesCache[i].IsSelected = !_communitiesCache[i].IsSelected;
								if (_communitiesCache[i].IsSelected)
								{
									_selectedCommunities.Add(i);
									foreach (CommunityEntityInfoModel ent in _communitiesCache[i].AllEntities)
									{
										ent.IsSelected = true;
										_selectedEntities.Add(ent.Key);
									}
								}
								else
								{
									_selectedCommunities.Remove(i);
									foreach (CommunityEntityInfoModel ent in _communitiesCache[i].AllEntities)
									{
										ent.IsSelected = false;
										_selectedEntities.Remove(ent.Key);
									}
								}
								break;
							case SelectionOperation.RemoveSelection:
								_communitiesCache[i].IsSelected = false;
								_selectedCommunities.Remove(i);
								foreach (CommunityEntityInfoModel ent in _communitiesCache[i].AllEntities)
								{
									ent.IsSelected = false;
									_selectedEntities.Remove(ent.Key);
								}
								break;
						}
					}
				}
				SelectedCommunitiesChanged();
			}).ConfigureAwait(false);
		}

		/// <summary>
		/// Snapshot of the selected community keys taken under the lock.
		/// </summary>
		public override List<object> GetCurrentSelectedKeys()
		{
			List<object> list = new List<object>();
			lock (_communitiesSync)
			{
				list.AddRange(_selectedCommunities.OfType<object>());
			}
			return list;
		}

		/// <summary>
		/// Selects or deselects individual entities of one community. The community row becomes
		/// selected with its first selected entity and is deselected once none of its entities
		/// stays selected; CurrentRowIndex is Index - 1 because UpdateCommunityIndexes numbers rows
		/// from 1.
		/// </summary>
		public void UpdateSubSelection(CommunityInfoModel community, List<(TableId tableId, long uniqueId)> selection,
			SelectionOperation selectionOperation)
		{
			Task.Run(() =>
			{
				lock (_communitiesSync)
				{
					if (selectionOperation == SelectionOperation.NewSelection)
					{
						// A new sub-selection first clears every entity of this community.
						foreach (CommunityEntityInfoModel ent in community.AllEntities)
						{
							ent.IsSelected = false;
							if (_entitiesCache.ContainsKey(ent.Key))
							{
								_entitiesCache[ent.Key].IsSelected = false;
								_selectedEntities.Remove(ent.Key);
							}
						}
					}

					foreach ((TableId, long) key in selection)
					{
						if (selectionOperation != SelectionOperation.RemoveSelection)
						{
							if (_entitiesCache.ContainsKey(key))
							{
								_entitiesCache[key].IsSelected = true;
								_selectedEntities.Add(key);
							}
							if (!community.IsSelected)
							{
								community.IsSelected = true;
								CurrentRowIndex = community.Index - 1;
								_selectedCommunities.Add(community.Key);
							}
						}
						else
						{
							if (_entitiesCache.ContainsKey(key))
							{
								_entitiesCache[key].IsSelected = false;
								_selectedEntities.Remove(key);
							}
							if (community.IsSelected)
							{
								if (community.Entities.All(ent => !ent.IsSelected))
								{
									community.IsSelected = false;
									if (CurrentRowIndex == community.Index - 1)
										CurrentRowIndex = -1;
									_selectedCommunities.Remove(community.Key);
								}
							}
						}
					}
				}
				SelectedCommunitiesChanged();
				community.OnEntitySelectionChanged();
			}).ConfigureAwait(false);
		}

		/// <summary>
		/// Builds one tab-separated row per selected entity of each selected community: partition,
		/// id, entity count, entity name and type, followed by a trailing separator.
		/// </summary>
		public string PrepareClipboardData()
		{
			StringBuilder stringBuilder = new StringBuilder();
			List<CommunityInfoModel> list;

			lock (_communitiesSync)
			{
				list = _communities.Where((com) => com.IsSelected).ToList();
			}

			foreach (CommunityInfoModel i in list)
			{
				foreach (CommunityEntityInfoModel j in i.AllEntities)
				{
					if (j.IsSelected)
					{
						string str = $"{i.Partition}{CopyPasteSeparator}{i.Id}{CopyPasteSeparator}{i.EntitiesCount}{CopyPasteSeparator}{j.DisplayName}{CopyPasteSeparator}{j.TypeName}{CopyPasteSeparator}";
						stringBuilder.AppendLine(str);
					}
				}
			}
			return stringBuilder.ToString();
		}

		#pragma warning disable CS1998
		/// <summary>
		/// Cycles the direction of the current column: forward goes null → ascending → descending →
		/// null, backward goes null → descending → ascending → null. A new column starts ascending
		/// (forward) or descending (backward), or unsorted when forward is null.
		/// </summary>
		public async Task<ListSortDirection?> PerformSortAsync(string sortPath, bool? forward)
		#pragma warning restore CS1998
		{
			ListSortDirection? result = null;

			if (_communitySortPropertyName == sortPath)
			{
				if (forward != null)
				{
					if ((bool)forward)
					{
						if (_communitySortDirection == ListSortDirection.Ascending) // next is toggle from Ascending to Descending
							result = ListSortDirection.Descending;
						else if (_communitySortDirection == null) // starting point
							result = ListSortDirection.Ascending;
					}
					else
					{
						if (_communitySortDirection == ListSortDirection.Descending) // next is toggle from Descending to Ascending
							result = ListSortDirection.Ascending;
						else if (_communitySortDirection == null) // starting point
							result = ListSortDirection.Descending;
					}
				}
			}
			else
			{
				_communitySortPropertyName = sortPath;
				if (forward != null)
				{
					result = (bool)forward ? ListSortDirection.Ascending : ListSortDirection.Descending;
				}
			}

			_communitySortDirection = result;

			// A null direction sends initView true, which resets the view to the unsorted
			// collection order.
			await SortCommunitiesAsync(_communitySortDirection == null);

			return result;
		}

		public ICommand RefreshCommunitiesCommand
		{
			get
			{
				_refreshCommunitiesCommand ??= new RelayCommand(async () =>
					{
						await UpdateCommunity(_kgl, _linkChart); // Refresh button was pressed
					}, () => true);
				return _refreshCommunitiesCommand;
			}
		}

		public ICommand CancelRefreshCommunitiesCommand
		{
			get
			{
				_cancelRefreshCommunitiesCommand ??= new RelayCommand(() =>
					{
						// Cancels the running computation, whose cleanup then clears the results
						// and marks them stale.
						_cts?.Cancel();
					}, () => true);
				return _cancelRefreshCommunitiesCommand;
			}
		}

		public ICommand ShowHelpCommand
		{
			get
			{
				_showHelpCommand ??= new RelayCommand(() =>
					{
						try
						{
							FrameworkApplication.ShowHelpTopic(CommunityHelpId);
						}
						catch (Exception e)
						{
							Trace.WriteLine("Failed to open community help link: " + e.Message);
						}
					}, () => true);
				return _showHelpCommand;
			}
		}

		public ICommand SortEntitiesAscendingCommand
		{
			get
			{
				_sortEntitiesAscendingCommand ??= new RelayCommand(() =>
					{
						_sortEntitiesAscending = true;
						UpdateEntitySorting(ListSortDirection.Ascending);
					}, () => true);
				return _sortEntitiesAscendingCommand;
			}
		}

		public ICommand SortEntitiesDescendingCommand
		{
			get
			{
				_sortEntitiesDescendingCommand ??= new RelayCommand(() =>
					{
						_sortEntitiesAscending = false;
						UpdateEntitySorting(ListSortDirection.Descending);
					}, () => true);
				return _sortEntitiesDescendingCommand;
			}
		}

		/// <summary>
		/// A single command for three actions: Shift selects all, Ctrl inverts the selection, and a
		/// plain click clears it.
		/// </summary>
		public ICommand SelectAllCommand
		{
			get
			{
				_selectAllCommand ??= new RelayCommand(() =>
				{
					if (KeyboardHelpers.IsShiftDown())
						SelectAll();
					else if (KeyboardHelpers.IsControlDown())
						SwitchSelection();
					else
						ClearSelection();
				}, () => true);
				return _selectAllCommand;
			}
		}

		/// <summary>
		/// Highlights one cell of a community row: column index 0 to 4 stands for partition, id,
		/// entity count, entity names and entity types.
		/// </summary>
		public ICommand SetHighlightCommand
		{
			get
			{
				_setHighlightCommand ??= new RelayCommand((arg) =>
					{
						if (arg is CellInfo cellInfo)
						{
							if (cellInfo.DataItem is CommunityInfoModel community)
							{
								community.IsPartitionHighlighted = cellInfo.Index == 0;
								community.IsIdHighlighted = 1 == cellInfo.Index;
								community.IsEntitiesCountHighlighted = 2 == cellInfo.Index;
								community.IsEntityNamesHighlighted = 3 == cellInfo.Index;
								community.IsEntityTypesHighlighted = 4 == cellInfo.Index;
								CurrentHighlightedItem = community;
							}
						}
					}, () => true);
				return _setHighlightCommand;
			}
		}

		public ICommand ResetHighlightCommand
		{
			get
			{
				_resetHighlightCommand ??= new RelayCommand(() =>
					{
						CurrentHighlightedItem = null;
					}, () => true);
				return _resetHighlightCommand;
			}
		}

		#endregion

		#region protected ITableViewModel

		/// <summary>
		/// Fire-and-forget; the filter finishes on the thread pool.
		/// </summary>
		protected override void UpdateFilter(bool skipUnselected)
		{
			FilterCommunitiesAsync(skipUnselected);
		}

		#endregion

		#region Community Sorting and Filtering

		/// <summary>
		/// With initView false, only renumbers and re-sorts the current view. With initView true,
		/// the view is reset to all communities when every type is selected; otherwise filtering
		/// takes over and does its own sorting and numbering.
		/// </summary>
		private async Task SortCommunitiesAsync(bool initView)
		{
			bool updateViewIndexes = true;

			// Update CommunitiesView if not all types are selected - in this case FilterCommunitiesAsync is called
			if (initView)
			{
				if (_typeFilter.TypeFilters.All(tf => tf.IsSelected))
				{
					// All types are selected - just point CommunitiesView at Communities
					lock (_communitiesSync)
					{
						_communitiesView = new List<CommunityInfoModel>(_communities);
					}
				}
				else
				{
					// Filters applied auto sort, call FilterCommunitiesAsync and return early (gets called async)
					await FilterCommunitiesAsync(ShowSelectedRecords);
					updateViewIndexes = false;
				}
			}

			if (updateViewIndexes)
			{
				// Sort CommunitiesView if sort direction is specified
				if (_communitySortDirection != null)
				{
					// Sort CommunitiesView
					await Task.Run(() =>
					{
						_communitiesView = GetSortedCommunities();
						UpdateCommunityIndexes();
						NotifyPropertyChanged(nameof(CommunitiesView));
						ListSortInfo = new ListSortInfo { SortMember = _communitySortPropertyName, SortDirection = _communitySortDirection };
					});
				}
				else
				{
					UpdateCommunityIndexes();
					NotifyPropertyChanged(nameof(CommunitiesView));
					ListSortInfo = new ListSortInfo { SortMember = _communitySortPropertyName, SortDirection = _communitySortDirection };
				}
			}
		}

		/// <summary>
		/// Keeps communities whose Entities list is not empty and, when skipUnselected is set, only
		/// selected ones; then sorts, deselects communities that became hidden, and renumbers.
		/// </summary>
		private async Task FilterCommunitiesAsync(bool skipUnselected)
		{
			// Copy communities
			List<CommunityInfoModel> filteredCommunities;
			lock (_communitiesSync)
			{
				filteredCommunities = _communities.ToList();
			}

			// Filter communities
			await Task.Run(() =>
			{
				// Works on a copy taken under the lock so _communities can change while filtering
				// runs.
				_communitiesView = filteredCommunities.Where(c => c.Entities.Count > 0 && (!skipUnselected || c.IsSelected)).ToList();

				// If sort direction defined, apply sorting
				if (_communitySortDirection != null)
				{
					_communitiesView = GetSortedCommunities();
				}

				// Deselect communities that are no longer visible
				lock (_communitiesSync)
				{
					foreach (CommunityInfoModel community in _communitiesCache.Values.Where(c => c.IsSelected && !_communitiesView.Contains(c)).ToList())
					{
						community.IsSelected = false;
						_selectedCommunities.Remove(community.Key);
					}
				}

				UpdateCommunityIndexes();
				NotifyPropertyChanged(nameof(CommunitiesView));
				ListSortInfo = new ListSortInfo { SortMember = _communitySortPropertyName, SortDirection = _communitySortDirection };
			});
		}

		/// <summary>
		/// Sorts the current view by partition, id or entity count; any other column or a null
		/// direction keeps the current order.
		/// </summary>
		private List<CommunityInfoModel> GetSortedCommunities()
		{
			List<CommunityInfoModel> sortedCommunities;
			if (_communitySortPropertyName == nameof(CommunityInfoModel.Partition))
			{
				if (_communitySortDirection == System.ComponentModel.ListSortDirection.Ascending)
					sortedCommunities = _communitiesView.OrderBy(c => c.Partition).ToList();
				else if (_communitySortDirection == System.ComponentModel.ListSortDirection.Descending)
					sortedCommunities = _communitiesView.OrderByDescending(c => c.Partition).ToList();
				else
					sortedCommunities = _communitiesView.ToList();
			}
			else if (_communitySortPropertyName == nameof(CommunityInfoModel.Id))
			{
				if (_communitySortDirection == System.ComponentModel.ListSortDirection.Ascending)
					sortedCommunities = _communitiesView.OrderBy(c => c.Id).ToList();
				else if (_communitySortDirection == System.ComponentModel.ListSortDirection.Descending)
					sortedCommunities = _communitiesView.OrderByDescending(c => c.Id).ToList();
				else
					sortedCommunities = _communitiesView.ToList();
			}
			else if (_communitySortPropertyName == nameof(CommunityInfoModel.EntitiesCount))
			{
				if (_communitySortDirection == System.ComponentModel.ListSortDirection.Ascending)
					sortedCommunities = _communitiesView.OrderBy(c => c.EntitiesCount).ToList();
				else if (_communitySortDirection == System.ComponentModel.ListSortDirection.Descending)
					sortedCommunities = _communitiesView.OrderByDescending(c => c.EntitiesCount).ToList();
				else
					sortedCommunities = _communitiesView.ToList();
			}
			else
			{
				sortedCommunities = _communitiesView.ToList(); // No sort mode for this sort property
			}

			return sortedCommunities;
		}

		/// <summary>
		/// Numbers visible rows from 1 in view order; CurrentRowIndex code relies on this 1-based
		/// Index.
		/// </summary>
		private void UpdateCommunityIndexes()
		{
			int index = 1;
			foreach (var item in _communitiesView)
			{
				item.Index = index++;
			}
			NotifyPropertyChanged(() => SelectedCountStatusText);
			NotifyPropertyChanged(() => TotalCountStatusText);
		}

		#endregion

		/// <summary>
		/// Pushes the search text into every community, then refilters the grid because some
		/// communities may now show no entities.
		/// </summary>
		private void UpdateEntityFilter()
		{
			lock (_communitiesSync)
			{
				foreach (var community in _communities)
				{
					community.EntityFilter = _searchText;
					community.UpdateFilters();
				}
			}
			UpdateFilter(ShowSelectedRecords);
		}

		/// <summary>
		/// When every type is selected, null is passed instead of the full list, so communities
		/// apply no type filter.
		/// </summary>
		private void UpdateEntityTypeFilter(string[] typeFilters, int typesCount)
		{
			lock (_communitiesSync)
			{
				if (typeFilters.Length == typesCount)
					typeFilters = null;
				foreach (var community in _communities)
				{
					community.EntityTypeFilter = typeFilters;
					community.UpdateFilters();
				}
			}
			UpdateFilter(ShowSelectedRecords);
		}

		private void UpdateEntityExpansionState()
		{
			lock (_communitiesSync)
			{
				foreach (var community in _communities)
				{
					community.ShowAllItems = _expandAllEntities;
					community.UpdateFilters();
				}
			}
		}

		private void UpdateEntitySorting(ListSortDirection sortDirection)
		{
			lock (_communitiesSync)
			{
				foreach (var community in _communities)
				{
					community.EntitySortDirection = sortDirection;
					community.UpdateFilters();
				}
			}
		}

		/// <summary>
		/// Re-runs each community's own filters outside the lock, then refilters the grid.
		/// </summary>
		private void UpdateAllFilters()
		{
			List<CommunityInfoModel> cs;
			lock (_communitiesSync)
			{
				cs = _communities.ToList();
			}
			foreach (CommunityInfoModel community in cs)
			{
				community.UpdateFilters();
			}
			UpdateFilter(ShowSelectedRecords);
		}

		private System.Windows.Media.Brush _selectionBrush;
		private bool _areEventsConnected;

		private bool _includeDocuments;

		private bool _isAutoSyncCommunities;
		private CommunityDetectionAlgorithm _communityDetectionMethod;

		/// <summary>
		/// CIM colour values are read as red, green, blue, alpha at indices 0 to 3 and cast to
		/// bytes for the WPF brush.
		/// </summary>
		private void SetSelectionBrushFromCIMColor(CIMColor cimColor)
		{
			SelectionBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)cimColor.Values[3], (byte)cimColor.Values[0], (byte)cimColor.Values[1], (byte)cimColor.Values[2]));
		}

		private void OnSelectionSettingsChanged(SelectionSettingsEventArgs obj)
		{
			if (SelectionProperty.FeatureRenderingOptions == obj.PropertyName)
			{
				SetSelectionBrushFromCIMColor(SelectionEnvironment.DefaultColor);
			}
		}

		/// <summary>
		/// Idempotent through _areEventsConnected, so repeated calls neither double-subscribe nor
		/// double-unsubscribe; needs _linkChart set, since it hooks the topology event.
		/// </summary>
		private void ConnectEvents(bool connect)
		{
			if (connect)
			{
				if (_areEventsConnected)
				{
					return;
				}
				SelectionSettingsChangedEvents.Subscribe(OnSelectionSettingsChanged, false);
				if (_onSelectionChangedToken == null)
				{
					_onSelectionChangedToken = ArcGIS.Desktop.Mapping.Events.MapSelectionChangedEvent.Subscribe(OnLinkChartSelectionChanged, false);
				}
				_linkChart.TopologyUpdateEvent += OnLinkChartTopologyChanged;

				_typeFilter.FiltersChanged += _typeFilter_FiltersChanged;
				
				EditCompletedEvent.Subscribe(EditCompleted, false);
				PortalSignOnChangedEvent.Subscribe(OnPortalSignOnChanged, false);
				MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertiesChanged, false);

				_areEventsConnected = true;
			}
			else
			{
				if (!_areEventsConnected)
				{
					return;
				}

				_typeFilter.FiltersChanged -= _typeFilter_FiltersChanged;
				
				SelectionSettingsChangedEvents.Unsubscribe(OnSelectionSettingsChanged);
				_linkChart.TopologyUpdateEvent -= OnLinkChartTopologyChanged;
				if (_onSelectionChangedToken != null)
				{
					ArcGIS.Desktop.Mapping.Events.MapSelectionChangedEvent.Unsubscribe(_onSelectionChangedToken);
				}
				_onSelectionChangedToken = null;
				EditCompletedEvent.Unsubscribe(EditCompleted);
				PortalSignOnChangedEvent.Unsubscribe(OnPortalSignOnChanged);
				MapMemberPropertiesChangedEvent.Unsubscribe(OnMapMemberPropertiesChanged);

				_areEventsConnected = false;
			}
		}

		/// <summary>
		/// Only connection-property updates of this view's layer matter: the data connection is
		/// reloaded before recomputing so the analysis uses the new connection.
		/// </summary>
		private async void OnMapMemberPropertiesChanged(MapMemberPropertiesChangedEventArgs obj)
		{
			for (var i = 0; i < obj.EventHints.Count; i++)
			{
				if (obj.EventHints[i] == MapMemberEventHint.UpdateConnectionProperties)
				{
					if (obj.MapMembers[i] is KnowledgeGraphLayer kglayer && kglayer == _kgl)
					{
						await UpdateDataConnectionAsync();
						await UpdateCommunity(_kgl, _linkChart); // Fired from UpdateConnectionProperties Hint
					}
				}
			}
		}

		/// <summary>
		/// Stores the selected types for ViewState, then applies them to the communities on the UI
		/// thread and waits for that to finish.
		/// </summary>
		private void _typeFilter_FiltersChanged(object sender, System.EventArgs e)
		{
			var typeFilters = _typeFilter.GetTypeFilters();
			var filters = new HashSet<string>(typeFilters);
			lock (_typeFiltersSync)
			{
				_typeFilters = filters;
			}
			Application.Current.Dispatcher.Invoke(() =>
			{
				UpdateEntityTypeFilter(typeFilters, _typeFilter.TypeFilters.Count);
			});
		}

		/// <summary>
		/// Raises only BusyMessage and IsUpdatingCommunities; callers needing BlockCommunityView
		/// refreshed raise it themselves.
		/// </summary>
		private void ToggleBusyState(bool isBusy, string busyMessage)
		{
			_isUpdatingCommunities = isBusy;
			_busyMessage = busyMessage;
			NotifyPropertyChanged(() => BusyMessage);
			NotifyPropertyChanged(() => IsUpdatingCommunities);
		}

		/// <summary>
		/// Not awaited by its callers; server compatibility is only queried once the portal sign-in
		/// check succeeds.
		/// </summary>
		private async void CheckPortalAndServer()
		{
			IsSignedInToPortal = await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(async () =>
				(await Utilities.IsConnectedToAssociatedPortal(_workspaceConnection.ToXml())) ?? false);

			if (IsSignedInToPortal)
			{
				ServerCompatible = await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() => KnowledgeGraphModule.GetServerCompatibleState(_workspaceConnection));
			}
		}

		#region Computation

		/// <summary>
		/// Finds the pane already open for the link chart or creates one, waits for its
		/// initialization, then computes; a null link chart does nothing.
		/// </summary>
		internal static async Task UpdateCommunity(KnowledgeGraphLayer kgl, LinkChart linkChart)
		{
			var pane = GetOrCreatePane(kgl, linkChart);
			if (pane != null)
			{
				await pane.Initialization;
				await pane.UpdateCommunity();
			}
		}

		/// <summary>
		/// Checks server compatibility, then under _computationSync cancels any earlier run, takes
		/// a new run number and installs a fresh cancellation source. The lock is released before
		/// the long analysis, so a later request can cancel this one. Display names are fetched
		/// next, and decoding is handed to InitializeCommunities.
		/// </summary>
		private async Task UpdateCommunity()
		{
			bool hasPrepared = false;
			long computationIndex = -1;
			bool computationSyncTaken = false;

			var serverCompatible = await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() => KnowledgeGraphModule.GetServerCompatibleState(_workspaceConnection));
			ServerCompatible = serverCompatible;

			try
			{
				if (ServerCompatible)
				{
					Monitor.Enter(_computationSync, ref computationSyncTaken);
					{
						_cts?.Cancel();

						_computationIndex++;
						computationIndex = _computationIndex;

						long[] tableOids = null;
						int[] types = null;
						string[] typenames = null;
						string[] displayNames = null;
						long[] communities = null;

						using (ProgressDialog progressDlg = new ProgressDialog(Properties.Resources.Lch_ComputeCommunity,
							Properties.Resources.Lch_CancelComputeCommunity, false))
						{
							using (var bps = new CancelableProgressorSource(progressDlg))
							{
								try
								{
									_cts = bps.CancellationTokenSource;
									ToggleBusyState(true, Properties.Resources.Lch_UpdateCommunitiesMessage);

									hasPrepared = true;

									// Released here rather than at the end so the lock is not held
									// across the awaits below; computationSyncTaken tells the
									// outer finally not to release it again.
									Monitor.Exit(_computationSync);
									computationSyncTaken = false;

									await QueuedTask.Run(() =>
									{
										// A cancel issued before the queued task started skips the
										// analysis entirely.
										if (bps.CancellationTokenSource.IsCancellationRequested)
											return;
										var progressKey = KnowledgeGraphModule.Current.CreateProgressKey(bps.Progressor);

										// Label propagation takes extra solution, iteration and
										// seed arguments; other algorithms pass the enum cast to
										// the service's algorithm type.
										if (_communityDetectionMethod == CommunityDetectionAlgorithm.LabelPropagation)
											KnowledgeGraphModule.AnalyzeCommunityLabelPropagation(progressKey,
												_linkChart.ToLinkChartStruct(), _includeDocuments,
												out tableOids, out types, out typenames, out communities,
												_countSolutions, _countMaxIterations, _rngSeed);
										else
										{
											KnowledgeGraphModule.AnalyzeCommunity(
											progressKey,
												_linkChart.ToLinkChartStruct(), (CommunityDetectionAlgo)_communityDetectionMethod,
												_includeDocuments,
												out tableOids, out types, out typenames, out communities);
										}
									}, bps.Progressor);
									// A cancellation observed after the analysis becomes an
									// exception, which skips name lookup and decoding.
									if (bps.CancellationTokenSource.IsCancellationRequested)
									{
										throw new OperationCanceledException();
									}
								}
								finally
								{
									// After a cancel the caches are emptied and the run is marked
									// stale; the bound collection is cleared on the UI thread.
									if (_cts != null && _cts.IsCancellationRequested)
									{
										lock (_communitiesSync)
										{
											_communitiesCache.Clear();
											_selectedCommunities.Clear();
											_entitiesCache.Clear();
											_selectedEntities.Clear();
											Application.Current.Dispatcher.InvokeAsync(() =>
											{
												_communities.Clear();
											}, System.Windows.Threading.DispatcherPriority.Normal);

											IsDataOutOfSync = true;
										}
									}

									lock (_computationSync)
									{
										// Only the latest run clears _cts, so a newer run's
										// cancellation source is never dropped.
										if (computationIndex == _computationIndex)
										{
											_cts = null;
										}
									}
								}
							}
						}

						try
						{
							await QueuedTask.Run(() =>
								KnowledgeGraphModule.GetDisplayNames(
									_linkChart.ToLinkChartStruct(),
									tableOids, types, typenames,
									out displayNames));
						}
						catch
						{
							throw;
						}

						// Not awaited; InitializeCommunities clears the busy state and stale flag
						// when it finishes.
						InitializeCommunities(tableOids, types, typenames, communities, displayNames);
					}
				}

				// Brings this pane forward and then returns focus to the link chart that was
				// active.
				Application.Current.Dispatcher.Invoke(() =>
				{
					RestoreActivePane();
				}, System.Windows.Threading.DispatcherPriority.Normal);
			}
			catch (Exception e)
			{
				KnowledgeGraphModule.HandleCommandError(e, Properties.Resources.Lch_ComputeCommunitiesTitle, "UpdateCommunity");
				if (hasPrepared)
				{
					lock (_computationSync)
					{
						// A superseded run leaves the busy state to the newer run that replaced
						// it.
						if (computationIndex != _computationIndex)
							return;

						ToggleBusyState(false, string.Empty);
					}
				}
			}
			finally
			{
				// Releases the lock only if an exception struck before the explicit Monitor.Exit
				// above.
				if (computationSyncTaken)
					Monitor.Exit(_computationSync);
			}
		}

		/// <summary>
		/// Activates this pane; if a link chart map pane had been active before, it is activated
		/// again so it keeps focus while this pane is shown.
		/// </summary>
		private void RestoreActivePane()
		{
			var activePane = FrameworkApplication.Panes.ActivePane;
			Activate();
			if (activePane == null || activePane == this)
				return;

			if (activePane is MapPaneViewModel mapPane && mapPane.MapView?.Map?.MapType == MapType.LinkChart)
				mapPane.Activate();
		}

		private void ComputationProgress(CancelableProgressor progress)
		{
		}
		#endregion

		/// <summary>
		/// Closes the pane showing communities for the given map, if one is open and not yet
		/// closed.
		/// </summary>
		internal static void ClosePaneByMapPath(string mapPath)
		{
			var ts = GetPanes();
			var pane = ts.FirstOrDefault(p => p.KGLMapPath == mapPath);
			if (pane != null)
			{
				if (!pane.IsClosed)
					FrameworkApplication.Panes.ClosePane(pane.InstanceID);
			}
		}

		private static CommunityViewModel CreatePane(KnowledgeGraphLayer kgl, LinkChart lc)
		{
			return FrameworkApplication.Panes.Create(KnowledgeGraphConstants.CommunityViewID, new object[] { kgl, lc }) as CommunityViewModel;
		}

		/// <summary>
		/// Every pane registered under the community view ID is cast to this view model.
		/// </summary>
		private static IEnumerable<CommunityViewModel> GetPanes()
		{
			IEnumerable<Pane> ltps = FrameworkApplication.Panes.Find(KnowledgeGraphConstants.CommunityViewID);
			return ltps.Select(ltp => (CommunityViewModel)ltp);
		}

		/// <summary>
		/// Matches panes by the map URI of their layer, so a pane whose layer is unresolved never
		/// matches.
		/// </summary>
		internal static CommunityViewModel GetPane(LinkChart lc)
		{
			if (lc == null) return null;
			var pane = GetPanes().FirstOrDefault(p => p.KGLMapPath == lc.MapPath);
			return pane;
		}

		/// <summary>
		/// Reuses the open pane for the link chart, otherwise creates one; a null link chart
		/// returns null.
		/// </summary>
		internal static CommunityViewModel GetOrCreatePane(KnowledgeGraphLayer kgl, LinkChart lc)
		{
			if (lc == null) return null;
			var pane = GetPane(lc);
			pane ??= CreatePane(kgl, lc);
			return pane;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Standard dispose pattern; managed cleanup of the cancellation source happens only when
		/// called from Dispose, not from the finalizer.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					_cts?.Dispose();
				}
				_disposed = true;
			}
		}

		~CommunityViewModel()
		{
			Dispose(false);
		}

		private bool _disposed;

		/// <summary>
		/// On activation, refreshes portal and server status when idle with a connection and turns
		/// on the community view state; on deactivation, activates the server-compatible state and
		/// turns off the community view state.
		/// </summary>
		protected override void OnActivate(bool active)
		{
			base.OnActivate(active);
			if (active)
			{
				if (!_isUpdatingCommunities && _workspaceConnection != null)
				{
					CheckPortalAndServer();
				}

				// Activate by fwk.state so we can deactivate as well
				FrameworkApplication.State.Activate(KnowledgeGraphConstants.CommunityViewState);
			}
			else
			{
				FrameworkApplication.State.Activate(KnowledgeGraphConstants.ServerCompatibleState);
				FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CommunityViewState);
			}
		}
	}
}
