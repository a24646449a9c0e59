/*
 * Drives the search panel of a knowledge graph view. It holds the single-line search text and the
 * multi-line openCypher query text, the current search mode, the type filter and scope, a search
 * history and a short preview list. Typing and mode changes go through property setters that clear
 * previews, refilter the history view and pick watermark text. Running a search or query publishes
 * a request event that carries a CIM definition built from the current state, then records that
 * definition in history. Preview searches run through a QueryHelper that calls back into
 * OnQueryCallback and OnQueryDone, possibly from other threads, so the preview and history
 * collections are guarded by locks that are also registered with WPF collection synchronization.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Search;
using ArcGIS.Desktop.KnowledgeGraph;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// Implements IKnowledgeGraphQueryCallback so the QueryHelper it creates can stream preview
	/// rows back to it. One instance serves one parent view model, and it listens to
	/// InvestigationEvent for symbology changes aimed at that view.
	/// </summary>
	public class SearchPanelManager : PropertyChangedBase, IKnowledgeGraphQueryCallback
	{
		/// <summary>
		/// Written only by the SearchMode setter, so the setter's side effects on the query area,
		/// history filter, watermarks and SearchModeChanged stay in step with the stored mode.
		/// </summary>
		private ArcGIS.Desktop.KnowledgeGraph.InvestigationSearchMode _searchMode;
		
		/// <summary>
		/// Raised at the end of the SearchMode setter with the new mode, after all dependent state
		/// has been updated.
		/// </summary>
		public event Action<ArcGIS.Desktop.KnowledgeGraph.InvestigationSearchMode> SearchModeChanged;
		
		/// <summary>
		/// Mirrors whether the mode is AdvancedSearch. The SearchMode setter recomputes it, and the
		/// ShowAdvancedSearch setter drives the mode from it.
		/// </summary>
		private bool _showAdvancedSearch;
		/// <summary>
		/// Backing fields for commands that are created on the first get of each command property,
		/// so every binding receives the same instance.
		/// </summary>
		private ICommand _toggleAdvancedSearchOptionsCommand;
		private ICommand _toggleQueryWindowAreaExpansionCommand;
		private ICommand _removeHistoryItemCommand;
		private ICommand _clearHistoryCommand;
		private ICommand _startExtendedQueryCommand;
		private ICommand _clearExtendedQueryCommand;

		/// <summary>
		/// Runs preview searches and reports rows back through this object's callback members. Each
		/// query carries a reference object that tells the callbacks which kind of search produced
		/// the row.
		/// </summary>
		private QueryHelper _queryHelper;
		private KnowledgeGraphViewVM _parent;
		/// <summary>
		/// Supplies the saved query name placed on query definitions built by
		/// GetCurrentCIMSearchOrQueryDef.
		/// </summary>
		private ISavedQueryInformationProvider _savedQueryInformationProvider;

		/// <summary>
		/// Filled on the QueuedTask thread by GetDocumentTypeNamesAsync, which the constructor
		/// starts without awaiting, so these may still be null just after construction.
		/// </summary>
		private string _documentTypeName;
		private string _documentRelationshipTypeName;

		public event Action<bool> QueryWindowAreaExpansionChanged;

		private string[] _queryKeywords = new string[] { "match", "return", "with", "unwind" };

		/// <summary>
		/// Lock for the history collection. It is also handed to BindingOperations so WPF takes it
		/// when it reads the collection for binding.
		/// </summary>
		private readonly object _searchHistory_LOCK = new();
		private ObservableCollection<SearchHistoryItem> _searchHistory = new ();

		private readonly object _searchPreview_LOCK = new();
		private ObservableCollection<SearchPreviewItem> _searchPreview = new ();
		/// <summary>
		/// Starts empty and is filled by GetSupportedSearchScopesAsync once the service replies.
		/// </summary>
		private ObservableCollection<ArcGIS.Desktop.KnowledgeGraph.InvestigationSearchScope> _supportedSearchScopes = new();

		private string _singleLineQueryTerm = string.Empty;
		private string _extendedQueryTerm = string.Empty;

		private bool _showQueryWindowArea;
		private bool _isInQueryMode;
		private bool _includeProvenance;

		/// <summary>
		/// Upper bound on the history entries that pass FilterHistoryItems. With 3, the fourth
		/// matching entry and every later one are hidden.
		/// </summary>
		private int _maxHistoryItemCount = 3;
		private int _maxPreviewItemCount = 3;

		private string _watermarkText = Resources.SearchPanel_SearchShortcutCaption;
		private string _extendedWatermarkText = Resources.SearchPanel_QueryShortcutCaption;

		private const string HistoryItemQueryToken = "QUERY";
		private const string HistoryItemSearchToken = "SEARCH";
		/// <summary>
		/// Limit passed to each preview search and enforced again in AddPreviewResult, so any extra
		/// rows returned by the service are dropped.
		/// </summary>
		private const int MaxNumberPreviewSearchResults = 3;

		/// <summary>
		/// Created lazily by HistoryView, and only when it is first read on the UI dispatcher
		/// thread. Until then it is null, and UpdateHistoryFilter does nothing.
		/// </summary>
		ICollectionView _historyView;
		/// <summary>
		/// Running count of history items accepted during one filter pass. UpdateHistoryFilter
		/// resets it to zero before assigning the filter, so each pass counts from the start.
		/// </summary>
		private int _currentHistoryCount = 0;

		private bool _isSingleLineSearchBoxActive;
		private bool _isExtendedSearchBoxActive;

		/// <summary>
		/// Re-entrancy guard for SetSearchMode. A call made while another is still awaiting its
		/// event publish returns at once.
		/// </summary>
		private bool _SetSearchMode_RUNNING;

		/// <summary>
		/// Starts true and stays true when the support check throws, so StartSearchPreview uses the
		/// Search path unless the service reports otherwise.
		/// </summary>
		private bool _isSearchSupported = true;

		/// <summary>
		/// Creates the query helper bound to this callback and a type filter scoped to entities
		/// with no type preselected. It then registers both collections for cross-thread binding
		/// before starting two background lookups.
		/// </summary>
		public SearchPanelManager(KnowledgeGraphViewVM parent,
			CIMWorkspaceConnection kgDataConn,
			ISavedQueryInformationProvider savedQueryInformationProvider)
		{
			_parent = parent;
			_queryHelper = new QueryHelper(this, kgDataConn);
			_savedQueryInformationProvider = savedQueryInformationProvider;

			this.TypeFilter = new TypeFilter(
				TypeFilter.NoTypeMeansAllTypesForFilterCount.Yes,
				TypeFilter.InitiallySelectType.No,
				InvestigationSearchScope.Entities,
				kgDataConn,
				null);

			//Allow for easy cross thread access to the collections
			BindingOperations.EnableCollectionSynchronization(_searchPreview, _searchPreview_LOCK);
			BindingOperations.EnableCollectionSynchronization(_searchHistory, _searchHistory_LOCK);

			// Both lookups run without being awaited and fill their fields later.
			// GetSupportedSearchScopesAsync catches service failures itself.
			_ = GetDocumentTypeNamesAsync();
			_ = GetSupportedSearchScopesAsync();
			// note: in ctor OK to call async without await
			InvestigationEvent.Subscribe(OnInvestigationChanged, false);
		}

		/// <summary>
		/// Acts only on symbology updates that match both this view's investigation path and its
		/// pane instance ID. For each such update it refreshes the 16-pixel icon on every preview
		/// item whose type name matches.
		/// </summary>
		private Task OnInvestigationChanged(InvestigationEventArgs arg)
		{
			if (!string.Equals(_parent.InvestigationCimPath, arg.InvestigationPath))
				return Task.CompletedTask;

			if (arg.InvestigationEventAction == InvestigationEventAction.SymbologyUpdated)
			{
				// The event value must be a (type name, pane id) tuple. Any other shape is
				// ignored.
				if (arg.EventValue is not Tuple<string, uint?> propUpdate)
					return Task.CompletedTask;

				var (typeName, paneId) = propUpdate;
				// A null pane id counts as not ours, so an update without a pane target changes
				// nothing here.
				if (!paneId.HasValue || paneId.Value != _parent.InstanceID)
					return Task.CompletedTask;

				// yup - its us
				Utilities.ForEach(SearchPreview, x =>
				{
					if (x is KGSearchPreviewItem kgspi &&
						string.Equals(x.TypeName, typeName))
					{
						//Update the icon
						if(_parent.QueryResultsManager.ImageSourceHelper.TryGetImageSource(typeName, 16, out ImageSource iconSrc))
						{
							// When the image helper has an icon for the type, the icon is assigned
							// and the reset below is skipped. Otherwise the item's icon is reset.
							kgspi.EntityRelationship.DisplayIcon = iconSrc;
							
							return;
						}

						kgspi.EntityRelationship.ResetDisplayIcon();
					}
				});
			}

			return Task.CompletedTask;
		}

		private void InitializeSearch()
		{
			
		}

		private void UnInitializeSearch()
		{
			
		}

		public TypeFilter TypeFilter { get; }

		/// <summary>
		/// Switches the mode with events on both sides. SearchModeChanging is awaited first, then
		/// the text is moved across or cleared, then SearchMode is set and SearchModeChanged is
		/// published without awaiting. With preserveText, leaving Search or AdvancedSearch moves
		/// the single-line text into the query box. Leaving Query moves the query text into the
		/// single-line box with its line delimiters removed. The finally block clears the guard
		/// even when publishing throws.
		/// </summary>
		public async Task SetSearchMode(ArcGIS.Desktop.KnowledgeGraph.InvestigationSearchMode newSearchMode, bool preserveText)
		{
			if (_SetSearchMode_RUNNING) return;
			try
			{
				_SetSearchMode_RUNNING = true;
				var args = new SPM_SearchModeChangeEventArgs(_parent, this._searchMode, newSearchMode);

				//publish SearchModeChanging
				await SPM_SearchModeChangingEvent.Publish(args);

				//Change the contents of the search boxes
				if (this._searchMode != newSearchMode)
				{
					if (preserveText)
					{
						// The old mode is read from the field before SearchMode is assigned below,
						// so these branches see the mode the switch started from.
						if ((this._searchMode == InvestigationSearchMode.Search) || (this._searchMode == InvestigationSearchMode.AdvancedSearch))
						{
							this.ExtendedQueryTerm = this._singleLineQueryTerm;
							// Emptying the single-line term also clears the preview list inside
							// its setter.
							this.SingleLineQueryTerm = string.Empty;
						}
						else if (this._searchMode == InvestigationSearchMode.Query)
						{
							this.SingleLineQueryTerm = Utilities.RemoveLineDelimiters(this._extendedQueryTerm);
							this.ExtendedQueryTerm = string.Empty;
						}
					}
					else
					{
						this.SingleLineQueryTerm = string.Empty;
						this.ExtendedQueryTerm = string.Empty;
					}
				}

				// Assigned even when the mode is unchanged, so the setter still refreshes the
				// history filter and watermarks.
				SearchMode = newSearchMode;

				//publish SearchModeChanged
				SPM_SearchModeChangedEvent.Publish(args);
			}
			finally
			{
				_SetSearchMode_RUNNING = false;
			}
		}

		/// <summary>
		/// Shows the query area and sets query mode only for Query, and clears previews there
		/// because query mode does no previewing. In every case it reapplies the history filter,
		/// recomputes the watermarks and then raises SearchModeChanged.
		/// </summary>
		public InvestigationSearchMode SearchMode
		{
			get => this._searchMode;
			set
			{
				this._searchMode = value;
				this.NotifyPropertyChanged("SearchMode");

				// Writes the field rather than the ShowAdvancedSearch property, because that
				// property's setter assigns SearchMode and would call back into this setter.
				this._showAdvancedSearch = (this._searchMode == InvestigationSearchMode.AdvancedSearch);
				this.NotifyPropertyChanged("ShowAdvancedSearch");

				switch (this._searchMode)
				{
					case InvestigationSearchMode.Search:
					case InvestigationSearchMode.AdvancedSearch:
						// Setting ShowQueryWindowArea picks a watermark itself.
						// HandleWatermarkTextForSearchBoxActivity below then replaces it with
						// focus-aware text.
						this.ShowQueryWindowArea = false;
						this.IsInQueryMode = false;
						break;

					case InvestigationSearchMode.Query:
						this.ShowQueryWindowArea = true;
						this.IsInQueryMode = true;

						//Clear away the preview items - query isn't doing previews
						lock(this._searchPreview_LOCK)
						{
							this._searchPreview.Clear();
						}
						break;

					// Any other mode leaves the query area and query-mode flags as they were.
					default:
						break;
				}

				this.UpdateHistoryFilter(true);

				//Specify the correct watermark text based on the current state of the expansion and the
				//current focus on the search boxes
				this.HandleWatermarkTextForSearchBoxActivity();

				if(SearchModeChanged != null)
					SearchModeChanged.Invoke(this._searchMode);
			}
		}

		/// <summary>
		/// True selects AdvancedSearch and false selects Search, so turning this off while in Query
		/// mode also leaves Query.
		/// </summary>
		public bool ShowAdvancedSearch
		{
			get => this._showAdvancedSearch;
			set
			{
				this._showAdvancedSearch = value;
				this.NotifyPropertyChanged("ShowAdvancedSearch");

				this.SearchMode = this._showAdvancedSearch ? InvestigationSearchMode.AdvancedSearch : InvestigationSearchMode.Search;
			}
		}

		/// <summary>
		/// True while the helper has queries outstanding. StartSearchPreview and OnQueryDone raise
		/// the change notification for it, because nothing else does.
		/// </summary>
		public bool IsPreviewSearchRunning =>
			_queryHelper?.IsBusy() ?? false;

		/// <summary>
		/// Picks the single-line box watermark: the expanded message when expanding, otherwise the
		/// search or query watermark for the mode. It then notifies and raises
		/// QueryWindowAreaExpansionChanged. It does not change SearchMode, but CurrentQueryTerm and
		/// FilterHistoryItems read this flag to decide which box is current.
		/// </summary>
		public bool ShowQueryWindowArea
		{
			get => _showQueryWindowArea;

			set
			{
				_showQueryWindowArea = value;

				if (_showQueryWindowArea)
				{
					this.WatermarkText = Resources.SearchPanel_UsingExpandedQueryWindowMessage;
				}
				else
				{
					if(_searchMode != InvestigationSearchMode.Query)
					{
						this.WatermarkText = Resources.SearchPanel_TypeToSearchMessage;
					}
					else
					{
						this.WatermarkText = Resources.SearchPanel_QueryWatermark;
					}
				}

				NotifyPropertyChanged("ShowQueryWindowArea");
							
				if(QueryWindowAreaExpansionChanged != null)
					QueryWindowAreaExpansionChanged.Invoke(_showQueryWindowArea);
			}
		}

		public bool IsInQueryMode { get => _isInQueryMode; set { _isInQueryMode = value; NotifyPropertyChanged("IsInQueryMode"); } }

		/// <summary>
		/// Null or empty text clears the previews under the lock. Every set reapplies the history
		/// filter so the dropdown follows the typed prefix. The setter does not start a preview
		/// search.
		/// </summary>
		public string SingleLineQueryTerm
		{
			get => _singleLineQueryTerm;

			set
			{
				_singleLineQueryTerm = value;
				NotifyPropertyChanged("SingleLineQueryTerm");

				if (string.IsNullOrEmpty(_singleLineQueryTerm))
				{
					lock(this._searchPreview_LOCK)
					{
						_searchPreview.Clear();
					}
				}

				//Query the History to see what we have
				this.UpdateHistoryFilter(true);
			}
		}

		/// <summary>
		/// Null becomes empty. Only an actual change publishes SPM_QueryDefinitionChangedEvent and
		/// refilters history, since the branch runs only when SetProperty returns true.
		/// </summary>
		public string ExtendedQueryTerm
		{
			get => this._extendedQueryTerm;

			set
			{
				if (value == null)
					value = string.Empty;

				if (this.SetProperty(ref this._extendedQueryTerm, value))
				{
					SPM_QueryDefinitionChangedEvent.Publish(new SPM_QueryDefinitionEventArgs(_parent));
					//Query the History to see what we have
					this.UpdateHistoryFilter(true);
				}
			}
		}

		/// <summary>
		/// Returns the text of whichever box is showing: the query box while the query area is
		/// expanded, otherwise the single-line box. It follows ShowQueryWindowArea, not SearchMode.
		/// </summary>
		public string CurrentQueryTerm
		{
			get
			{
				if (ShowQueryWindowArea)
					return ExtendedQueryTerm;

				return SingleLineQueryTerm;
			}
		}

		/// <summary>
		/// Only a real change publishes the query-definition-changed event, as with
		/// ExtendedQueryTerm.
		/// </summary>
		public bool IncludeProvenance
		{
			get => this._includeProvenance;
			set
			{
				if (this.SetProperty(ref this._includeProvenance, value))
				{
					SPM_QueryDefinitionChangedEvent.Publish(new SPM_QueryDefinitionEventArgs(_parent));
				}
			}
		}

		/// <summary>
		/// Read from the type filter on every access, so scope changes made through TypeFilter are
		/// reflected here.
		/// </summary>
		public ArcGIS.Desktop.KnowledgeGraph.InvestigationSearchScope SearchScope => this.TypeFilter.SearchScope;

		internal void Closing()
		{
			
		}

		internal void Closed()
		{
			
		}

		public ObservableCollection<SearchHistoryItem> SearchHistory => _searchHistory;

		/// <summary>
		/// Created on the first read from the WPF dispatcher thread and reused after that. A read
		/// from any other thread before then returns null without creating the view.
		/// </summary>
		public ICollectionView HistoryView
		{
			get
			{
				if (_historyView is null)
				{
					if (System.Windows.Application.Current?.Dispatcher?.Thread == Thread.CurrentThread)
						_historyView = CollectionViewSource.GetDefaultView(_searchHistory);
				}
				return _historyView;
			}
		}

		public ObservableCollection<SearchPreviewItem> SearchPreview => _searchPreview;
		public ObservableCollection<ArcGIS.Desktop.KnowledgeGraph.InvestigationSearchScope> SupportedSearchScopes => _supportedSearchScopes;

		/// <summary>
		/// Read by FilterHistoryItems on each pass. Changing it only notifies and does not reapply
		/// the filter.
		/// </summary>
		public int MaxHistoryItemCount
		{
			get => _maxHistoryItemCount;
			set
			{
				_maxHistoryItemCount = value;
				NotifyPropertyChanged("MaxHistoryItemCount");
			}
		}

		public int MaxPreviewItemCount
		{
			get => _maxPreviewItemCount;
			set
			{
				_maxPreviewItemCount = value;
				NotifyPropertyChanged("MaxPreviewItemCount");
			}
		}

		public string WatermarkText
		{
			get => _watermarkText;
			set
			{
				_watermarkText = value;
				NotifyPropertyChanged("WatermarkText");
			}
		}

		public string ExtendedWatermarkText
		{
			get => _extendedWatermarkText;
			set
			{
				_extendedWatermarkText = value;
				NotifyPropertyChanged("ExtendedWatermarkText");
			}
		}

		/// <summary>
		/// Focus flags for the two text boxes. Each set recomputes both watermarks.
		/// </summary>
		public bool IsSingleLineSearchBoxActive
		{
			get => _isSingleLineSearchBoxActive;
			set
			{
				_isSingleLineSearchBoxActive = value;
				NotifyPropertyChanged("IsSingleLineSearchBoxActive");

				//Specify the correct watermark text based on the current state of the expansion and the
				//current focus on the search boxes
				this.HandleWatermarkTextForSearchBoxActivity();
			}
		}

		public bool IsExtendedSearchBoxActive
		{
			get => _isExtendedSearchBoxActive;
			set
			{
				_isExtendedSearchBoxActive = value;
				NotifyPropertyChanged("IsExtendedSearchBoxActive");

				//Specify the correct watermark text based on the current state of the expansion and the
				//current focus on the search boxes
				this.HandleWatermarkTextForSearchBoxActivity();
			}
		}

		/// <summary>
		/// Set by GetIsSearchSupportedAsync and true until that has finished.
		/// </summary>
		public bool IsSearchSupported => this._isSearchSupported;

		/// <summary>
		/// StartSearchPreview picks its search path from the flag this sets. Until this completes,
		/// the default of true applies.
		/// </summary>
		public async Task InitializeAsync()
		{
			await GetIsSearchSupportedAsync();
		}

		/// <summary>
		/// Reads the values returned by GetDocumentTypeName and GetHasDocumentTypeName for the
		/// parent's connection on the QueuedTask thread.
		/// </summary>
		public async Task GetDocumentTypeNamesAsync()
		{
			await QueuedTask.Run(() =>
			{
				this._documentTypeName     = DataModelHelper.GetDocumentTypeName(_parent.DataConnection);
				this._documentRelationshipTypeName = DataModelHelper.GetHasDocumentTypeName(_parent.DataConnection);
			});
		}

		/// <summary>
		/// Serializes the connection to XML and asks the service which targets it can search, as a
		/// flag value. It then adds one scope for each set flag, in the order Entities,
		/// Relationships, Both, Provenance. For example, a reply with the entity and relationship
		/// flags set yields those two scopes. On an exception the value becomes
		/// esriGraphSearchTargetNone and the error is traced.
		/// </summary>
		public async Task GetSupportedSearchScopesAsync()
		{
			quaraRel.esriGraphSearchTarget searchScopeSupport = quaraRel.esriGraphSearchTarget.esriGraphSearchTargetEntities;

			await QueuedTask.Run(() =>
			{
				try
				{
					var dsWSC = _parent.DataConnection;
					var dsWSCXml = XmlUtil.ToXml<CIMWorkspaceConnection>(dsWSC);
					searchScopeSupport = (quaraRel.esriGraphSearchTarget)KnowledgeGraphModule.KGService_GetSupportedSearchTargets(dsWSCXml);
				}
				catch (Exception ex)
				{
					searchScopeSupport = quaraRel.esriGraphSearchTarget.esriGraphSearchTargetNone;
					Trace.TraceError($@"GetSupportedSearchScopesAsync() exception -- {ex.Message}");
				}
			});

			//Convert the esriGraphSearchTarget value into a supported set of search scopes list, which the
			//ui can use to display a search scope dropdown
			if ((searchScopeSupport & quaraRel.esriGraphSearchTarget.esriGraphSearchTargetEntities) > 0) _supportedSearchScopes.Add(InvestigationSearchScope.Entities);
			if ((searchScopeSupport & quaraRel.esriGraphSearchTarget.esriGraphSearchTargetRelationships) > 0) _supportedSearchScopes.Add(InvestigationSearchScope.Relationships);
			if ((searchScopeSupport & quaraRel.esriGraphSearchTarget.esriGraphSearchTargetBoth) > 0) _supportedSearchScopes.Add(InvestigationSearchScope.Both);
			if ((searchScopeSupport & quaraRel.esriGraphSearchTarget.esriGraphSearchTargetProvenance) > 0) _supportedSearchScopes.Add(InvestigationSearchScope.Provenance);
		}

		/// <summary>
		/// On an exception the flag is set to true, so previews use the service search path rather
		/// than the property-query path.
		/// </summary>
		public async Task GetIsSearchSupportedAsync()
		{
			await QueuedTask.Run(() =>
			{
				try
				{
					var dsWSC = _parent.DataConnection;
					var dsWSCXml = XmlUtil.ToXml<CIMWorkspaceConnection>(dsWSC);
					_isSearchSupported = KnowledgeGraphModule.KGService_SupportsSearch(dsWSCXml);
				}
				catch (Exception ex)
				{
					_isSearchSupported = true;
					Trace.TraceError($@"GetIsSearchSupportedAsync() exception -- {ex.Message}");
				}
			});
		}

		/// <summary>
		/// Cancels outstanding queries and clears the previews before starting, so rows from an
		/// older term do not mix with the new one. When search is supported it runs the service
		/// search with the enhanced term. Otherwise it queries all properties using the raw term.
		/// Both paths ask for at most three results with the current scope and type filters.
		/// </summary>
		public void StartSearchPreview()
		{
			//Build the query with limit
			_queryHelper.CancelAllQueries();

			//Clear away the results of any incomming queries
			lock(this._searchPreview_LOCK)
			{
				_searchPreview.Clear();
			}

			string searchTerm = _singleLineQueryTerm;
			// Only the Search path below uses the enhanced term. The fallback passes the raw
			// single-line term.
			searchTerm = Utilities.VerifySearchTermEnhancement(searchTerm);

			if (_isSearchSupported)
				_queryHelper.Search(searchTerm, GetSearchScopeAsSearchTarget(), MaxNumberPreviewSearchResults, 0, GetTypeFilters(), null);
			else
				_queryHelper.SearchAllPropertiesByQuery(_singleLineQueryTerm, GetSearchScopeAsSearchTarget(), MaxNumberPreviewSearchResults, GetTypeFilters());

			NotifyPropertyChanged("IsPreviewSearchRunning");
		}

		/// <summary>
		/// Setting the term first runs its setter, which clears previews if the text is empty and
		/// refilters history, before the full search runs on the new text.
		/// </summary>
		public void StartSearch(string searchText)
		{
			this.SingleLineQueryTerm = searchText;
			this.StartSearch();
		}

		/// <summary>
		/// In query mode the built object is a query definition, so the cast gives null and null is
		/// passed on.
		/// </summary>
		public void StartSearch()
		{
			var cimSearchDef = GetCurrentCIMSearchOrQueryDef() as CIMKnowledgeGraphSearchDefinition;
			StartSearch(cimSearchDef);
		}

		/// <summary>
		/// Publishes the request first, then records the definition at the top of history unless an
		/// equal entry is already present.
		/// </summary>
		internal void StartSearch(CIMKnowledgeGraphSearchDefinition queryDef)
		{
			//Publish the search request
			InvestigationExecuteSearchRequest.Publish(new InvestigationExecuteSearchRequestArgs(_parent, queryDef));

			//Add this to the search history
			UpdateSearchHistory(queryDef, SearchHistoryType.Search);
		}

		public void StartQuery(string queryText)
		{
			this.ExtendedQueryTerm = queryText;
			StartQuery(true);
		}

		//updateHistory true if called from the form
		//updateHistory flag is false when called from the history context menu
		public void StartQuery(bool updateHistory)
		{
			// In search mode the built object is a search definition, so the cast gives null.
			var cimQueryDef = GetCurrentCIMSearchOrQueryDef() as CIMKnowledgeGraphQueryDefinition;
			StartQuery(cimQueryDef, updateHistory);
		}

		/// <summary>
		/// When updateHistory is false, for a rerun from the history menu, the existing entry stays
		/// in place and only the filter is reapplied.
		/// </summary>
		internal void StartQuery(CIMKnowledgeGraphQueryDefinition queryDef, bool updateHistory)
		{
			//Publish the query request
			InvestigationExecuteQueryRequest.Publish(new InvestigationExecuteQueryRequestArgs(_parent, queryDef, ExecuteQuerySource.SearchPanelManager));

			//Add this to the search history
			if (updateHistory)
				UpdateSearchHistory(queryDef, SearchHistoryType.Query);
			else
				UpdateHistoryFilter(true);
		}

		public void ResetSearch()
		{
			if (!IsActiveView)
				return;

			KnowledgeGraphListViewModel kglvm = _parent?.GraphContent;
		}

		/// <summary>
		/// Ignores null and items not in history. The filter is reapplied in either case.
		/// </summary>
		public void RemoveHistoryItem(SearchHistoryItem historyItem)
		{
			lock(this._searchHistory_LOCK)
			{
				if (historyItem != null && _searchHistory.Contains(historyItem))
				{
					_searchHistory.Remove(historyItem);
				}
			}

			//Query the History to see what we have
			this.UpdateHistoryFilter(true);
		}

		#region Helper Methods
		/// <summary>
		/// Maps the type filter's scope to the service search target. Any unlisted value falls back
		/// to entities.
		/// </summary>
		private quaraRel.esriGraphSearchTarget GetSearchScopeAsSearchTarget()
		{
			switch (SearchScope)
			{
				case ArcGIS.Desktop.KnowledgeGraph.InvestigationSearchScope.Entities:
					return quaraRel.esriGraphSearchTarget.esriGraphSearchTargetEntities;

				case ArcGIS.Desktop.KnowledgeGraph.InvestigationSearchScope.Relationships:
					return quaraRel.esriGraphSearchTarget.esriGraphSearchTargetRelationships;

				case ArcGIS.Desktop.KnowledgeGraph.InvestigationSearchScope.Both:
					return quaraRel.esriGraphSearchTarget.esriGraphSearchTargetBoth;

				case ArcGIS.Desktop.KnowledgeGraph.InvestigationSearchScope.Provenance:
					return quaraRel.esriGraphSearchTarget.esriGraphSearchTargetProvenance;
			}

			return quaraRel.esriGraphSearchTarget.esriGraphSearchTargetEntities;
		}

		/// <summary>
		/// Same mapping as above but to the CIM filter scope stored in search definitions, with
		/// entities as the fallback.
		/// </summary>
		private KnowledgeGraphSearchFilterScope GetSearchScopeAsSearchFilterScope()
		{
			switch (SearchScope)
			{
				case ArcGIS.Desktop.KnowledgeGraph.InvestigationSearchScope.Entities:
					return KnowledgeGraphSearchFilterScope.Entities;

				case ArcGIS.Desktop.KnowledgeGraph.InvestigationSearchScope.Relationships:
					return KnowledgeGraphSearchFilterScope.Relationships;

				case ArcGIS.Desktop.KnowledgeGraph.InvestigationSearchScope.Both:
					return KnowledgeGraphSearchFilterScope.Both;

				case ArcGIS.Desktop.KnowledgeGraph.InvestigationSearchScope.Provenance:
					return KnowledgeGraphSearchFilterScope.Provenance;
			}

			return KnowledgeGraphSearchFilterScope.Entities;
		}

		/// <summary>
		/// Reverse of GetSearchScopeAsSearchFilterScope. It writes the scope onto the type filter
		/// and maps unknown values to Entities.
		/// </summary>
		internal void SetSearchScopeFromSearchFilterScope(KnowledgeGraphSearchFilterScope sfs)
		{
			switch (sfs)
			{
				case KnowledgeGraphSearchFilterScope.Entities:
					this.TypeFilter.SearchScope = ArcGIS.Desktop.KnowledgeGraph.InvestigationSearchScope.Entities;
					break;

				case KnowledgeGraphSearchFilterScope.Relationships:
					this.TypeFilter.SearchScope = ArcGIS.Desktop.KnowledgeGraph.InvestigationSearchScope.Relationships;
					break;

				case KnowledgeGraphSearchFilterScope.Both:
					this.TypeFilter.SearchScope = ArcGIS.Desktop.KnowledgeGraph.InvestigationSearchScope.Both;
					break;

				case KnowledgeGraphSearchFilterScope.Provenance:
					this.TypeFilter.SearchScope = ArcGIS.Desktop.KnowledgeGraph.InvestigationSearchScope.Provenance;
					break;

				default:
					this.TypeFilter.SearchScope = ArcGIS.Desktop.KnowledgeGraph.InvestigationSearchScope.Entities;
					break;
			}
		}

		internal string[] GetTypeFilters()
		{
			return this.TypeFilter.GetTypeFilters();
		}
		#endregion Helper Methods

		#region Commands
		/// <summary>
		/// Created on first get, and its can-execute delegate always returns true, as it does for
		/// every command below.
		/// </summary>
		public ICommand ToggleAdvancedSearchOptionsCommand
		{
			get
			{
				if (_toggleAdvancedSearchOptionsCommand == null)
				{
					_toggleAdvancedSearchOptionsCommand = new RelayCommand(() =>
					{
						// Goes through ShowAdvancedSearch, which sets SearchMode. From Query mode
						// the flag is false, so toggling lands in AdvancedSearch.
						this.ShowAdvancedSearch = !_showAdvancedSearch;
					},
						() => { return true; }, true, true);
				}

				return _toggleAdvancedSearchOptionsCommand;
			}
		}

		//Initial search UI is basic and the expansion UI allows for query details
		public ICommand ToggleQueryWindowAreaExpansionCommand
		{
			get
			{
				if (_toggleQueryWindowAreaExpansionCommand == null)
				{
					_toggleQueryWindowAreaExpansionCommand = new RelayCommand(() =>
					{
						// Only the expansion flag changes. The mode stays as it is.
						this.ShowQueryWindowArea = !_showQueryWindowArea;
					},
						() => { return true; }, true, true);
				}

				return _toggleQueryWindowAreaExpansionCommand;
			}
		}

		//Search History Dropdown

		public ICommand RemoveHistoryItemCommand
		{
			get
			{
				if (_removeHistoryItemCommand == null)
				{
					// Any parameter that is not a SearchHistoryItem does nothing.
					_removeHistoryItemCommand = new RelayCommand(para =>
					{
						if (para is SearchHistoryItem shi)
						{
							lock (this._searchHistory_LOCK)
							{
								_searchHistory.Remove(shi);
							}

							//Query the History to see what we have
							this.UpdateHistoryFilter(true);
						}
					},
						() => { return true; }, true, true);
				}

				return _removeHistoryItemCommand;
			}
		}

		public ICommand ClearHistoryCommand
		{
			get
			{
				if (_clearHistoryCommand == null)
				{
					// Clears under the lock. Unlike the remove paths, it does not call
					// UpdateHistoryFilter afterwards.
					_clearHistoryCommand = new RelayCommand(() =>
					{
						lock(this._searchHistory_LOCK)
						{
							_searchHistory.Clear();
						}
					},
						() => { return true; }, true, true);
				}

				return _clearHistoryCommand;
			}
		}

		public ICommand StartExtendedQueryCommand
		{
			get
			{
				if (_startExtendedQueryCommand == null)
				{
					// A history item parameter loads that definition into the panel, switching
					// mode as needed, without running it. Any other parameter runs the current
					// query and records it in history.
					_startExtendedQueryCommand = new RelayCommand(para =>
					{
						if (para is SearchHistoryItem shi)
						{
							//Show the previous extended query term in Extended Query Term
							this.SetCurrentCIMSearchOrQueryDef(shi.SearchOrQueryDef);

							SPM_QueryDefinitionChangedEvent.Publish(new SPM_QueryDefinitionEventArgs(_parent));
						}
						else
						{
							//Run the extended query 
							this.StartQuery(true);
						}
					},
						() => { return true; }, true, true);
				}

				return _startExtendedQueryCommand;
			}
		}

		public ICommand ClearExtendedQueryCommand
		{
			get
			{
				if (_clearExtendedQueryCommand == null)
				{
					_clearExtendedQueryCommand = new RelayCommand(() => { this.ExtendedQueryTerm = string.Empty; },
						() => { return true; }, true, true);
				}

				return _clearExtendedQueryCommand;
			}
		}

		#endregion Commands

		/// <summary>
		/// True when the parent view model is, by reference, the framework's active pane.
		/// </summary>
		public bool IsActiveView => (this._parent == FrameworkApplication.Panes.ActivePane);

		#region History methods
		/// <summary>
		/// Calls back onto the UI dispatcher synchronously when reached from another thread,
		/// because the collection view and its filter belong to the UI thread. The counter is reset
		/// before Filter is assigned, so the view's pass over FilterHistoryItems counts matches
		/// from zero.
		/// </summary>
		private void UpdateHistoryFilter(bool applyFilter)
		{
			if (!System.Windows.Application.Current.Dispatcher.CheckAccess())
			{
				System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
				{
					UpdateHistoryFilter(applyFilter);
				}));

				return;
			}

			if (applyFilter)
			{
				if (_historyView != null)
				{
					_currentHistoryCount = 0;
					_historyView.Filter = FilterHistoryItems;
				}
			}
			else
			{
				if (_historyView != null)
					_historyView.Filter = null;
			}
		}

		/// <summary>
		/// Accepts a history item when its type fits the mode and its caption starts with the
		/// current box's text, ignoring case and line delimiters. Search entries fit Search and
		/// AdvancedSearch, and query entries fit Query. The item must also keep the running count
		/// within MaxHistoryItemCount. For example, with a limit of 3 and five matching items, the
		/// counter reaches 1, 2 and 3 for the first three, then 4 and 5 for the last two, which are
		/// rejected.
		/// </summary>
		private bool FilterHistoryItems(object obj)
		{
			bool include = false;

			if (obj is SearchHistoryItem shi)
			{
				string queryTyped = string.Empty;

				// While the expanded area is showing, the query box text is used regardless of
				// mode.
				if (_showQueryWindowArea)
				{
					//In advanced search, replace linefeed with a space - helps with matching to history
					//title
					queryTyped = !string.IsNullOrEmpty(_extendedQueryTerm)
						? Utilities.RemoveLineDelimiters(_extendedQueryTerm)
						: string.Empty;
				}
				else
				{
					//In search mode, use what was typed
					queryTyped = !string.IsNullOrEmpty(_singleLineQueryTerm)
						? Utilities.RemoveLineDelimiters(_singleLineQueryTerm)
						: string.Empty;
				}

				switch (SearchMode)
				{
					case InvestigationSearchMode.Search:
					case InvestigationSearchMode.AdvancedSearch:

						//Grab all the simple and adv search terms
						include = shi.SearchHistoryType == SearchHistoryType.Search;
						break;

					case InvestigationSearchMode.Query:

						//Grab all the query terms
						include = shi.SearchHistoryType == SearchHistoryType.Query;
						break;
				}

				if (include)
				{
					// With an empty box, every entry of the fitting type is shown, up to the
					// limit.
					if (!string.IsNullOrEmpty(queryTyped))
					{
						//Apply search term filter
						//Look for search entries that start with searchTerm, and ignore case
						include = shi.Caption.StartsWith(queryTyped, StringComparison.CurrentCultureIgnoreCase);
					}

					if (include)
					{
						_currentHistoryCount++;
					}
				}

				//Respect allowable history count
				if (_currentHistoryCount > MaxHistoryItemCount)
					include = false;
			}

			return include;
		}
		#endregion History methods

		#region Watermark Text

		/// <summary>
		/// When expanded, the single-line box shows the expanded-window message, and the query box
		/// shows the query watermark when focused or the query shortcut caption otherwise. When
		/// collapsed, the single-line box shows the query or search prompt when focused, or the
		/// matching shortcut caption otherwise.
		/// </summary>
		private void HandleWatermarkTextForSearchBoxActivity()
		{
			if (_showQueryWindowArea)
			{
				//Window is expanded
				this.WatermarkText = Resources.SearchPanel_UsingExpandedQueryWindowMessage;

				//Is one of the boxes being actively used for focus?
				if (_isExtendedSearchBoxActive)
				{
					this.ExtendedWatermarkText = Resources.SearchPanel_QueryWatermark;
				}
				else
				{
					this.ExtendedWatermarkText = Resources.SearchPanel_QueryShortcutCaption;
				}
			}
			else
			{
				//Window is collapsed - show the watermark for the current search mode
				if (_searchMode == InvestigationSearchMode.Query)
				{
					if (_isSingleLineSearchBoxActive)
					{
						this.WatermarkText = Resources.SearchPanel_QueryWatermark;
					}
					else
					{
						this.WatermarkText = Resources.SearchPanel_QueryShortcutCaption;
					}
				}
				else
				{
					if (_isSingleLineSearchBoxActive)
					{
						this.WatermarkText = Resources.SearchPanel_TypeToSearchMessage;
					}
					else
					{
						this.WatermarkText = Resources.SearchPanel_SearchShortcutCaption;
					}
				}
			}
		}
		#endregion Watermark Text


		#region Query Methods
		/// <summary>
		/// A definition that the collection's equality check already finds keeps its old position.
		/// New definitions go to index 0, so the newest entry comes first.
		/// </summary>
		private void UpdateSearchHistory(CIMObject queryDef, SearchHistoryType historyType)
		{
			var newSearchHistoryItem = new SearchHistoryItem(queryDef, historyType);

			lock(this._searchHistory_LOCK)
			{
				if (!_searchHistory.Contains(newSearchHistoryItem))
				{
					//Insert the item at the top of the stack (most recent queries at the top)
					_searchHistory.Insert(0, newSearchHistoryItem);
				}
			}

			//Query the History to see what we have
			this.UpdateHistoryFilter(true);
		}

		/// <summary>
		/// Builds a new definition from the current state on each call. In query mode it is a query
		/// definition with the saved name, the query text and the provenance behavior. Otherwise it
		/// is a search definition with the single-line text, the scope mapped to a filter scope,
		/// and the type filter's names.
		/// </summary>
		public CIMObject GetCurrentCIMSearchOrQueryDef()
		{
			CIMObject searchOrQueryDef = null;

			if (this.IsInQueryMode)
			{
				searchOrQueryDef = new CIMKnowledgeGraphQueryDefinition()
				{
					Name = this._savedQueryInformationProvider.CurrentSavedQueryName,
					OpenCypherQuery = this._extendedQueryTerm,
					ProvenanceBehavior = (this.IncludeProvenance ? ProvenanceBehavior.UseProvenance : ProvenanceBehavior.UseNoProvenance)
				};
			}
			else
			{
				searchOrQueryDef = new CIMKnowledgeGraphSearchDefinition()
				{
					SearchString = this._singleLineQueryTerm,
					FilterSetting = new CIMKnowledgeGraphSearchFilterSetting()
					{
						Scope = this.GetSearchScopeAsSearchFilterScope(),
						TypeNames = this.GetTypeFilters()
					}
				};
			}

			return searchOrQueryDef;
		}

		/// <summary>
		/// Loads a definition into the panel. A query definition moves to Query mode, then sets the
		/// query text and provenance, which is forced off when the parent does not support
		/// provenance. These steps sit between the resetting and reset events. A search definition
		/// leaves Query mode and sets the text, the scope (Entities when absent) and the type
		/// names. Null reloads an empty definition of the current mode's kind, so the boxes clear.
		/// </summary>
		public void SetCurrentCIMSearchOrQueryDef(CIMObject searchOrQueryDef)
		{
			//Check if this is a CIMKnowledgeGraphQueryDefinition
			if (searchOrQueryDef is CIMKnowledgeGraphQueryDefinition cimKnowledgeGraphQueryDefinition)
			{
				SPM_QueryDefinitionResettingEvent.Publish(new SPM_QueryDefinitionEventArgs(_parent));

				//Change to query mode if not already
				if (InvestigationSearchMode.Query != SearchMode)
				{
					//-fire and forget to allow for the subscriber to toggle value of title frame button
					//-telling SPM about the new search mode: also sets up the options state upon change of search mode
					_ = SetSearchMode(InvestigationSearchMode.Query, false);
				}

				//Display the query mode query
				ExtendedQueryTerm = cimKnowledgeGraphQueryDefinition.OpenCypherQuery;

				this.IncludeProvenance = (_parent.IsProvenanceSupported ? (cimKnowledgeGraphQueryDefinition.ProvenanceBehavior == ProvenanceBehavior.UseProvenance) : false);

				SPM_QueryDefinitionResetEvent.Publish(new SPM_QueryDefinitionEventArgs(_parent));
			}

			//Check if this is a CIMKnowledgeGraphSearchDefinition
			else if (searchOrQueryDef is CIMKnowledgeGraphSearchDefinition ckgsd)
			{
				//Change to search mode if not already
				if (InvestigationSearchMode.Query == SearchMode)
				{
					//-fire and forget to allow for the subscriber to toggle value of title frame button
					//-telling SPM about the new search mode: also sets up the options state upon change of search mode
					_ = SetSearchMode(InvestigationSearchMode.Search, false);
				}

				//Display the regular search
				this.SingleLineQueryTerm = ckgsd.SearchString;
				this.SetSearchScopeFromSearchFilterScope(ckgsd.FilterSetting?.Scope ?? KnowledgeGraphSearchFilterScope.Entities);
				// Rebuilds the type filter for the parent's connection with the stored names. When
				// FilterSetting or TypeNames is null, null is passed.
				this.TypeFilter.UpdateConnection(this._parent.DataConnection, ckgsd.FilterSetting?.TypeNames?.ToHashSet());
			}

			//If null passed, reset to the initial state of the current mode
			else if (searchOrQueryDef == null)
			{
				if (InvestigationSearchMode.Query == this.SearchMode)
				{
					//Clear these members without details so they look initialized
					this.SetCurrentCIMSearchOrQueryDef(new CIMKnowledgeGraphQueryDefinition());
				}
				else
				{
					//Clear these members without details so they look initialized
					this.SetCurrentCIMSearchOrQueryDef(new CIMKnowledgeGraphSearchDefinition());
				}
			}
		}
		#endregion Query Methods
		#region Async Query Methods
		/// <summary>
		/// Called for each result row, possibly off the UI thread. Rows from cancelled queries are
		/// dropped. The query's reference object chooses the handler: search rows and
		/// property-query rows become preview items, context rows annotate existing previews, and
		/// any other kind cancels all queries. Exceptions are traced rather than passed back to the
		/// helper.
		/// </summary>
		public void OnQueryCallback(int queryID, esriDataSourcesGDB.IGraphRow graphRow)
		{
			try
			{
				if (_queryHelper.IsQueryCancelled(queryID))
					return;

				object queryRefObject = _queryHelper.GetQueryRefObj(queryID);

				if (queryRefObject is QueryHelper.SearchType searchType)
				{
					switch (searchType)
					{
						case QueryHelper.SearchType.Search:
							{
								AddPreviewResult(graphRow, _parent.QueryResultsManager);
							}
							break;

						case QueryHelper.SearchType.SearchContext:
							AddPreviewContext(graphRow);
							break;

						default:
							_queryHelper.CancelAllQueries();
							break;
					}
				}
				else if (queryRefObject is QueryHelper.QueryType queryType)
				{
					switch (queryType)
					{
						case QueryHelper.QueryType.SearchAllPropertiesByQuery:
							AddPreviewResult(graphRow, _parent.QueryResultsManager);
							break;

						default:
							_queryHelper.CancelAllQueries();
							break;
					}
				}
			}
			catch (Exception ex)
			{
				Trace.TraceError($@"SearchPanelManager - queryID - {queryID} - OnQueryCallback exception -- {ex.Message}");
			}
		}
		/// <summary>
		/// Reads the reference object before PopQuery removes the entry, then raises
		/// IsPreviewSearchRunning. When the reference object is neither a SearchType nor a
		/// QueryType, it returns without notifying.
		/// </summary>
		public void OnQueryDone(int queryID, bool wasCancelled)
		{
			object queryRefObject = _queryHelper.GetQueryRefObj(queryID);
			_queryHelper.PopQuery(queryID);

			if (queryRefObject is QueryHelper.SearchType searchType)
			{
				switch (searchType)
				{
					case QueryHelper.SearchType.Search:
						break;

					default:
						Debug.Assert(false, "Unknown Query Type");
						break;
				}
			}
			else if (queryRefObject is QueryHelper.QueryType queryType)
			{
				switch (queryType)
				{
					case QueryHelper.QueryType.SearchAllPropertiesByQuery:
						break;

					default:
						Debug.Assert(false, "Unknown Query Type");
						break;
				}
			}
			else
				return;

			NotifyPropertyChanged("IsPreviewSearchRunning");
		}
		public void OnQueryResultsColumns(int queryID, string[] colNames)
		{
			//nop - we still get this callback even we don't need to handle it
		}

		/// <summary>
		/// Errors are only written to trace. Previews that were already added stay in the list.
		/// </summary>
		public void OnQueryError(int queryID, long errorCode, string errorMessage)
		{
			System.Diagnostics.Trace.WriteLine(@$"SearchPanelManager - queryID - {queryID} - OnQueryError {errorCode}-{errorMessage}");
		}
		#endregion Async Query Methods

		#region Preview Items
		/// <summary>
		/// Preview item built from the first column of a result row. Entities and relationships
		/// become named objects that give the caption from their display expression and the
		/// additional information from their type. Any other row or value leaves both empty.
		/// </summary>
		internal class KGSearchPreviewItem : SearchPreviewItem
		{
			private QueryResultValue_NamedObject _entityRelationship;

			public QueryResultValue_NamedObject EntityRelationship
			{
				get => this._entityRelationship;
				set
				{
					_entityRelationship = value;

					if (_entityRelationship is null)
					{
						this.Caption = string.Empty;
						this.AdditionalInformation = string.Empty;
					}
					else
					{
						this.Caption = _entityRelationship.DisplayExpressionValue;
						this.AdditionalInformation = _entityRelationship.Type;
					}
				}
			}

			/// <summary>
			/// Named objects are created without tracking. The 16-pixel icon is applied only when a
			/// results manager with an image helper is supplied and that helper has an icon for the
			/// type.
			/// </summary>
			public KGSearchPreviewItem(esriDataSourcesGDB.IGraphRow pGraphRow, CIMWorkspaceConnection wsc, QueryResultsManager queryResultsManager = null)
				: base(pGraphRow, wsc)
			{
				if (pGraphRow != null)
				{
					if (pGraphRow[0] is esriDataSourcesGDB.IGraphValue gv)
					{
						if ((gv.Type == esriDataSourcesGDB.esriGraphValueType.esriGraphValueTypeEntity) || (gv.Type == esriDataSourcesGDB.esriGraphValueType.esriGraphValueTypeRelationship))
						{
							if (gv.Type == esriDataSourcesGDB.esriGraphValueType.esriGraphValueTypeEntity)
							{
								EntityRelationship = QueryResultValue_Entity.CreateInstance_NoTracking(gv as esriDataSourcesGDB.IGraphEntityValue, null, wsc);
							}
							else
							{
								//Relationship
								EntityRelationship = QueryResultValue_Relationship.CreateInstance_NoTracking(gv as esriDataSourcesGDB.IGraphRelationshipValue, null, wsc);
							}

							if(EntityRelationship != null && 
								(queryResultsManager?.ImageSourceHelper?.TryGetImageSource(EntityRelationship.Type, 16, out var iconSrc) ?? false))
							{
								EntityRelationship.DisplayIcon = iconSrc;
							}
							// Returning here keeps the named object. Every other path falls
							// through and sets it to null, which empties caption and info.
							return;
						}
					}
				}

				EntityRelationship = null;
			}
		}
		#endregion Preview Items

		#region Add Items
		/// <summary>
		/// Holds the preview lock so callbacks from query threads cannot race UI-thread clears, and
		/// drops rows once three items are present.
		/// </summary>
		private void AddPreviewResult(esriDataSourcesGDB.IGraphRow pGraphRow, QueryResultsManager queryResultsManager = null)
		{
			lock(this._searchPreview_LOCK)
			{
				if (_searchPreview.Count < MaxNumberPreviewSearchResults)
				{
					_searchPreview.Add(new KGSearchPreviewItem(pGraphRow, _queryHelper.DataConnection, queryResultsManager));
				}
			}
		}

		/// <summary>
		/// Handles a context row. The value in column 0 is matched against each preview's named
		/// object ID, column 1 holds the connected items array, and column 2 holds the preview
		/// array.
		/// </summary>
		private void AddPreviewContext(esriDataSourcesGDB.IGraphRow pGraphRow)
		{
			QueryResultValue_Primitive grv2 = QueryResultRow.GetValue_NoNamedObjects(pGraphRow[0], pGraphRow.DataType[0]);

			//This is the list of connected items - this is the number shown after the title
			//Zero in this case would mean nothing is connected
			var grv1 = QueryResultRow.GetValue_NoNamedObjects(pGraphRow[1], pGraphRow.DataType[1]) as QueryResultValue_Array;

			//This is the preview of the connected items - these items are displayed as ellipsis in the previewer when
			//hovering over the main Preview item
			var grv3 = QueryResultRow.GetValue_NoNamedObjects(pGraphRow[2], pGraphRow.DataType[2]) as QueryResultValue_Array;

			lock (this._searchPreview_LOCK)
			{
				foreach (SearchPreviewItem spi in _searchPreview)
				{
					if (spi is KGSearchPreviewItem kgspi)
					{
						// Both sides are compared as text, ignoring case, and the loop stops at
						// the first matching preview. That preview's additional information is
						// overwritten by each primitive visited in column 2, so the last one
						// visited remains.
						if (string.Compare(kgspi.EntityRelationship.ID.ToString(), grv2.ToString("D"), StringComparison.OrdinalIgnoreCase) == 0)
						{
							grv3?.Visit(qrv =>
							{
								if (qrv is QueryResultValue_Primitive qrvp)
								{
									kgspi.AdditionalInformation = qrvp.ToString("D");
								}
							});

							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Collects the IDs of the current previews under the lock, then releases it before asking
		/// the helper for context rows for those IDs with the enhanced term. The number of IDs is
		/// passed as the limit, so three previews request three context rows.
		/// </summary>
		private void GetContextOnPreviewResults()
		{
			List<string> guids = new List<string>();

			lock (this._searchPreview_LOCK)
			{
				foreach (SearchPreviewItem spi in _searchPreview)
				{
					if (spi is KGSearchPreviewItem kgspi)
					{
						guids.Add(kgspi.EntityRelationship.ID.ToString());
					}
				}
			}

			string searchTerm = _singleLineQueryTerm;
			searchTerm = Utilities.VerifySearchTermEnhancement(searchTerm);
			_queryHelper.SearchContext(searchTerm, GetSearchScopeAsSearchTarget(), guids.Count, 0, null, guids.ToArray());
		}
		#endregion
	}
}
