/*
 * Keeps the locate pane's state partly in static dictionaries shared by every pane instance. One
 * maps a pane GUID to its PaneSettings, and the other records which pane GUID was last active for
 * each result type. Each instance makes a fresh GUID, takes its settings object in the constructor
 * and reads its provider list and current item through it. The static get and set methods let
 * callers outside a pane read or change a pane's search mode, filter and filter text by GUID, and
 * a real change publishes LayerSearchOptionsChangedEvent. Find results arrive through an event
 * subscription that lives from InitializeAsync to UninitializeAsync.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Locate
{
	/// <summary>
	/// The locate dock pane's state: the provider whose fields are read, the pane's settings (kept per pane
	/// under its GUID, with the layer search mode, filter and filter text the ribbon's buttons and gallery
	/// set for the active pane), the current find session and its candidates.
	/// </summary>
	public partial class LocateDockPaneViewModel : DockPane, ILocateDockPaneViewModel
	{
		/// <summary>
		/// Written only from OnActivate, and only for the Feature result type. Deactivation leaves
		/// the entry alone, so it names the last pane that was activated.
		/// </summary>
		private static readonly Dictionary<MapFindResultType, string> _activePaneGUIDs = new Dictionary<MapFindResultType, string>();
		/// <summary>
		/// Static, so settings outlive a single view model instance. An entry is added on the first
		/// lookup of a GUID, and nothing here removes it.
		/// </summary>
		private static readonly Dictionary<string, PaneSettings> _paneSettings = new Dictionary<string, PaneSettings>();

		/// <summary>
		/// A new GUID per instance gives each pane its own settings entry. Field initializers run
		/// before the constructor body, so it is set when GetPaneSettings is called.
		/// </summary>
		private readonly string _paneGUID = Guid.NewGuid().ToString();
		private readonly PaneSettings _curPaneSettings;
		private IFindProvider provider;
		private bool addingNew;
		private bool bNewFldDesc;
		private bool connectInApplyHandler;
		private bool _fromUI;
		private SubscriptionToken _resultsToken;

		private readonly object _candidateLocationVMsLock = new object();
		private readonly List<CandidateLocation> _candidateLocationVMs = new List<CandidateLocation>();
		private readonly List<string> _suggestions = new List<string>();
		/// <summary>The geocoding table the candidates are fed to; the geocoding table controls hand it on.</summary>
		private ILocateResultsTable _table;

		public LocateDockPaneViewModel()
		{
			// _paneGUID is never empty, so GetPaneSettings returns an object and the properties
			// below can dereference _curPaneSettings without a null check.
			_curPaneSettings = GetPaneSettings(_paneGUID);
		}

		protected override Task InitializeAsync()
		{
			// The token is kept so UninitializeAsync can remove exactly this subscription.
			_resultsToken = MapFindResultsChangedEvents.Subscribe(OnMapFindResultsChanged);
			return base.InitializeAsync();
		}

		protected override Task UninitializeAsync()
		{
			// The null check and the reset below make a second UninitializeAsync call a no-op.
			if (_resultsToken != null)
				MapFindResultsChangedEvents.Unsubscribe(_resultsToken);
			_resultsToken = null;
			return base.UninitializeAsync();
		}

		protected override void OnActivate(bool isActive)
		{
			base.OnActivate(isActive);
			if (isActive)
				SetActivePaneGUID(MapFindResultType.Feature, _paneGUID);
		}

		private void OnMapFindResultsChanged(MapFindResultsEventArgs e)
		{
			// Three event kinds are routed to handlers; any other kind is ignored.
			switch (e.Event)
			{
				case MapFindResultEvent.Add:
					OnMapFindResult(e);
					break;
				case MapFindResultEvent.AddArray:
					OnFetch(e);
					break;
				case MapFindResultEvent.ChangeSelection:
					OnZoomOrSeleceted(e);
					break;
			}
		}

		#region pane settings of the active pane

		private static PaneSettings GetPaneSettings(string guid)
		{
			// A null or empty GUID gives null. The getters below then fall back to their defaults,
			// and the setters do nothing.
			if (string.IsNullOrEmpty(guid))
				return null;
			// The lock makes the lookup-or-add atomic, so two callers asking for the same GUID get
			// the same object.
			lock (_paneSettings)
			{
				// Any new non-empty GUID gets fresh settings, so GetLayerSearchMode("x") for an
				// unknown "x" returns Exact from the new object rather than from the fallback.
				if (!_paneSettings.TryGetValue(guid, out var settings))
					_paneSettings[guid] = settings = new PaneSettings();
				return settings;
			}
		}

		internal static string GetActivePaneGUID(MapFindResultType resultType)
		{
			lock (_activePaneGUIDs)
				return _activePaneGUIDs.TryGetValue(resultType, out var guid) ? guid : null;
		}

		internal static void SetActivePaneGUID(MapFindResultType resultType, string guid)
		{
			lock (_activePaneGUIDs)
				_activePaneGUIDs[resultType] = guid;
		}

		internal static LayerSearchMode GetLayerSearchMode(string guid) => GetPaneSettings(guid)?.SearchMode ?? LayerSearchMode.Exact;

		internal static void SetLayerSearchMode(string guid, LayerSearchMode mode)
		{
			var settings = GetPaneSettings(guid);
			// Setting the current mode again returns early, so no event is published for a
			// non-change.
			if (settings == null || settings.SearchMode == mode)
				return;
			settings.SearchMode = mode;
			// The filter argument is null, and SetLayerSearchFilter does the reverse, so a
			// listener can tell which option changed.
			LayerSearchOptionsChangedEvent.Publish(new LayerSearchOptionsChangedEventArgs(mode, null));
		}

		internal static LayerSearchFilter GetLayerSearchFilter(string guid) => GetPaneSettings(guid)?.SearchFilter ?? LayerSearchFilter.All;

		internal static void SetLayerSearchFilter(string guid, LayerSearchFilter filter)
		{
			var settings = GetPaneSettings(guid);
			if (settings == null || settings.SearchFilter == filter)
				return;
			settings.SearchFilter = filter;
			LayerSearchOptionsChangedEvent.Publish(new LayerSearchOptionsChangedEventArgs(null, filter));
		}

		internal static string GetFilterText(string guid) => GetPaneSettings(guid)?.FilterText;

		/// <summary>
		/// Unlike the mode and filter setters, this one publishes no event and does not compare
		/// with the old value.
		/// </summary>
		internal static void SetFilterText(string guid, string filterText)
		{
			var settings = GetPaneSettings(guid);
			if (settings != null)
				settings.FilterText = filterText;
		}

		#endregion

		#region state

		public List<LocateProviderSettings> AvailableLocators
		{
			// Returns a copy, so adding to the returned list does not change the settings; assign
			// the property to replace the list.
			get => _curPaneSettings.AvailableLocators.ToList();
			set
			{
				// A null value becomes an empty collection. The old collection object is replaced,
				// not cleared.
				_curPaneSettings.AvailableLocators = new System.Collections.ObjectModel.ObservableCollection<LocateProviderSettings>(value ?? new List<LocateProviderSettings>());
				NotifyPropertyChanged(nameof(AvailableLocators));
			}
		}

		/// <summary>The provider shown in the pane; a layer or table provider also names the pane's feature item.</summary>
		public LocateProviderSettings CurItem
		{
			get => _curPaneSettings.CurItem;
			set
			{
				// Setting CurItem also derives the feature item: null clears the URI and makes the
				// type UnknownLocator.
				_curPaneSettings.CurItem = value;
				_curPaneSettings.FeatureItemUri = value?.ProviderPath;
				_curPaneSettings.FeatureItemType = GetFeatureItemType(value?.TypeId);
				NotifyPropertyChanged(nameof(CurItem));
			}
		}

		public int CurIndex
		{
			// -1 both when no item is current and when the current item is not in the list, since
			// IndexOf returns -1.
			get => CurItem == null ? -1 : _curPaneSettings.AvailableLocators.IndexOf(CurItem);
			set
			{
				var locators = _curPaneSettings.AvailableLocators;
				// An out-of-range index clears the item rather than throwing. For example, with 3
				// locators, setting 3 or -1 makes CurItem null, and the getter then gives -1.
				CurItem = value >= 0 && value < locators.Count ? locators[value] : null;
				NotifyPropertyChanged(nameof(CurIndex));
			}
		}

		private static MapFindProviderType GetFeatureItemType(string typeId)
		{
			// The match ignores case, so "Layer_Service" gives AGSFeatureLayer. A null typeId
			// falls to the default.
			switch (typeId?.ToLowerInvariant())
			{
				case "layer_general": return MapFindProviderType.FeatureLayer;
				case "layer_service": return MapFindProviderType.AGSFeatureLayer;
				case "table_general": return MapFindProviderType.StandaloneTable;
				case "table_service": return MapFindProviderType.AGSStandaloneTable;
				default: return MapFindProviderType.UnknownLocator;
			}
		}

		public FindSession CurrentFindSession { get; set; }

		/// <summary>
		/// -1 when no project is open.
		/// </summary>
		internal int CurrentProjectID => Project.Current == null ? -1 : ((IInternalProject)Project.Current).ID;

		private bool _isLocating;
		public bool IsLocating
		{
			get => _isLocating;
			set => SetProperty(ref _isLocating, value, () => IsLocating);
		}

		private string _searchText = string.Empty;
		public string SearchText
		{
			get => _searchText;
			set => SetProperty(ref _searchText, value, () => SearchText);
		}

		private string _presetSearchText = string.Empty;
		public string PresetSearchText
		{
			get => _presetSearchText;
			set => SetProperty(ref _presetSearchText, value, () => PresetSearchText);
		}

		private bool _isIndexingProgress;
		public bool IsIndexingProgress
		{
			get => _isIndexingProgress;
			set => SetProperty(ref _isIndexingProgress, value, () => IsIndexingProgress);
		}

		private string _indexingError = string.Empty;
		public string IndexingError
		{
			get => _indexingError;
			set => SetProperty(ref _indexingError, value, () => IndexingError);
		}

		/// <summary>Raised when a provider's settings were written by force; the pane's settings then need saving.</summary>
		public bool DirtySettings { get; set; }

		public void SetFromUI(bool fromUI) => _fromUI = fromUI;

		public bool IsFromUI() => _fromUI;

		#endregion

		#region members

		/// <summary>The search text of a session, shown in the pane.</summary>
		private void LoadSearchText(string searchText)
		{
			// A null search text is shown as an empty string.
			SearchText = searchText ?? string.Empty;
		}

		/// <summary>A result is a candidate or a list of candidates.</summary>
		private static bool IsResultValid(object findResult) =>
			findResult is CandidateLocation || (findResult is List<CandidateLocation> list && list.Count > 0);

		/// <summary>The pane's candidates start unselected, the first one selected.</summary>
		private void SetInitialSelection()
		{
			// Under the lock, an empty list gives a null selection.
			lock (_candidateLocationVMsLock)
				SelectedCandidate = _candidateLocationVMs.FirstOrDefault();
		}

		private void ClearSelection() => SelectedCandidate = null;

		private CandidateLocation _selectedCandidate;
		public CandidateLocation SelectedCandidate
		{
			get => _selectedCandidate;
			set => SetProperty(ref _selectedCandidate, value, () => SelectedCandidate);
		}

		public void ResetSuggestions()
		{
			lock (_suggestions)
				_suggestions.Clear();
		}

		/// <summary>Ends the current find session; with removeResults, the session is dropped.</summary>
		private Task RemoveResultsAsync(bool removeResults, Progressor progressor)
		{
			// The session is marked Finished whether or not it is kept; only removeResults drops
			// the reference. Without a session, nothing happens.
			if (CurrentFindSession != null)
			{
				CurrentFindSession.FindSessionState = MapFindSessionState.Finished;
				if (removeResults)
					CurrentFindSession = null;
			}
			// All the work is synchronous, so an already completed task is returned.
			return Task.CompletedTask;
		}

		/// <summary>True for a field of the types a locate search reads (see LocateProviderSettings).</summary>
		private static bool isSearchableField(FieldDescription fldDesc)
		{
			// A field must be visible and of one of the listed types. A visible Blob field, for
			// example, is not searchable.
			var fldType = fldDesc.Type;
			return fldDesc.IsVisible && (fldType == FieldType.SmallInteger || fldType == FieldType.Integer ||
				fldType == FieldType.Single || fldType == FieldType.Double || fldType == FieldType.String ||
				fldType == FieldType.Date || fldType == FieldType.GUID || fldType == FieldType.GlobalID);
		}

		/// <summary>The names of the fields that the indexes of the connection's table hold.</summary>
		private static Task<List<string>> GetIndexedFieldNames(CIMDataConnection dataConnection) =>
			QueuedTask.Run(() =>
			{
				// Runs on the QueuedTask thread, and the using blocks dispose the table and its
				// definition. When the dataset can't be opened, an empty list is returned.
				using (var table = MapMember.OpenDatasetOfDataConnection<ArcGIS.Core.Data.Table>(dataConnection))
				{
					if (table == null)
						return new List<string>();
					// Fields are collected over all indexes and deduplicated, so a field in two
					// indexes appears once.
					using (var definition = table.GetDefinition())
						return definition.GetIndexes().SelectMany(index => index.GetFields()).Select(fld => fld.Name).Distinct().ToList();
				}
			});

		/// <summary>
		/// Null without an active map view or a match. The flattened list includes layers inside
		/// group layers.
		/// </summary>
		private static Layer GetLayer(string uri) =>
			MappingModule.ActiveMapViewInternal?.Map.GetLayersAsFlattenedList().FirstOrDefault(lyr => lyr.URI == uri);

		private static IDisplayTable GetTable(string uri) =>
			MappingModule.ActiveMapViewInternal?.Map.GetStandaloneTablesAsFlattenedList().FirstOrDefault(tbl => tbl.URI == uri);

		/// <summary>
		/// False when the URI matches no layer or the layer is not a FeatureLayer.
		/// </summary>
		public bool IsFeatureService(string uri) => GetLayer(uri) is FeatureLayer featureLayer && featureLayer.IsFeatureServiceLayer();

		/// <summary>Writes the provider's field search settings to its layer or table and its settings to the configuration.</summary>
		private void UpdateLayerConfiguration(LocateProviderSettings item, FeatureLayer featureLayer, IDisplayTable table, bool force)
		{
			// The fields are read on the caller's thread before the queued work starts.
			var fields = item.GetFieldsDescription();
			// The task is not awaited, so this method returns before the definition, field
			// descriptions and XML are written.
			QueuedTask.Run(async () =>
			{
				// Only a layer is marked searchable. When saving a layer, the caller passes the
				// same layer as the table.
				if (featureLayer != null)
				{
					var layerDef = featureLayer.GetDefinition();
					layerDef.Searchable = true;
					featureLayer.SetDefinition(layerDef);
				}
				// An empty field list leaves the table's field descriptions as they are.
				if (fields.Count > 0)
					table.SetFieldDescriptions(fields);
				await item.UpdatePropertyXml_Handler(force);
			});
		}

		public async Task<List<IFieldDescription>> InitializeFields(IFindProvider provider, bool addingNew)
		{
			this.provider = provider;
			this.addingNew = addingNew;
			bNewFldDesc = false;
			var fields = await GetFieldsAsync();
			// Null fields give a null result. Each field is wrapped with the provider's
			// full-text-index flag for its name and the searchable test above.
			return fields?.Select(fld => (IFieldDescription)new LocateFieldDescription(fld, provider.HasFTSIndex(fld.Name) , isSearchableField(fld))).ToList();
		}

		/// <summary>Sets a provider's "enable" or "enable_suggestions" setting and writes it.</summary>
		public async Task UpdateProvidersSettingsAsync(string findProviderPath, string propertyType, string propertyValue)
		{
			// An unknown path or a value that is not "true" or "false" (in any case) returns
			// without writing, so "yes" changes nothing.
			var settings = _curPaneSettings.AvailableLocators.FirstOrDefault(it => it.ProviderPath == findProviderPath);
			if (settings == null || !bool.TryParse(propertyValue, out bool value))
				return;
			// Property types match without regard to case. Any other type returns before anything
			// is written.
			if (string.Compare(propertyType, "enable", true) == 0)
				settings.UseProvider = value;
			else if (string.Compare(propertyType, "enable_suggestions", true) == 0)
				settings.UseSuggestions = value;
			else
				return;
			await settings.UpdatePropertyXml_Handler();
		}

		/// <summary>A removed provider leaves the pane's list; any change resets the suggestions.</summary>
		public Task LocatorsChangedAsync(IFindProvider fp = null, string action = "")
		{
			// Only a "remove" action with a provider changes the list. Every other call just
			// resets the suggestions.
			if (fp != null && string.Compare(action, "remove", true) == 0)
			{
				var settings = _curPaneSettings.AvailableLocators.FirstOrDefault(it => it.ProviderPath == fp.Path);
				if (settings != null)
				{
					_curPaneSettings.AvailableLocators.Remove(settings);
					// Renumbers the remaining providers so their indexes run from 0 without gaps.
					// Removing index 1 of 3 leaves indexes 0 and 1.
					for (int i = 0; i < _curPaneSettings.AvailableLocators.Count; i++)
						_curPaneSettings.AvailableLocators[i].SetIndex(i);
					// A removed current item must not stay current, so CurItem is cleared, which
					// also clears the feature item.
					if (CurItem == settings)
						CurItem = null;
					NotifyPropertyChanged(nameof(AvailableLocators));
				}
			}
			ResetSuggestions();
			return Task.CompletedTask;
		}

		#endregion
	}

	/// <summary>The geocoding table that shows a locate session's candidates.</summary>
	internal interface ILocateResultsTable
	{
		void on_fetch(FindProvider findProvider, List<CandidateLocation> candidates, LocateDockPaneViewModel pane);

		void on_startSearch();

		void Reset();
	}

	/// <summary>A field of a locate provider with its search settings.</summary>
	internal class LocateFieldDescription : IFieldDescription
	{
		/// <summary>
		/// Copies the CIM description and type from the field description. The two flags are fixed
		/// by the caller.
		/// </summary>
		internal LocateFieldDescription(FieldDescription fieldDescription, bool hasFullTextIndex, bool isSearchableField)
		{
			CIMFieldDescription = fieldDescription.CIMFieldDescription;
			Type = fieldDescription.Type;
			HasFullTextIndex = hasFullTextIndex;
			IsSearchableField = isSearchableField;
		}

		public CIMFieldDescription CIMFieldDescription { get; set; }
		public FieldType Type { get; set; }
		public bool IsSearchableField { get; }
		public bool HasFullTextIndex { get; set; }
	}

	internal partial class PaneSettings
	{
		private string _featureItemUri;
		/// <summary>
		/// Set through CurItem; SaveLayerConfigurationAsync reads it with FeatureItemType to find
		/// the layer or table to save.
		/// </summary>
		public string FeatureItemUri
		{
			get { return _featureItemUri; }
			set { SetProperty(ref _featureItemUri, value, () => FeatureItemUri); }
		}

		private MapFindProviderType _featureItemType;
		public MapFindProviderType FeatureItemType
		{
			get { return _featureItemType; }
			set { SetProperty(ref _featureItemType, value, () => FeatureItemType); }
		}

		/// <summary>
		/// These defaults match the fallbacks the static getters give for an empty GUID.
		/// </summary>
		public LayerSearchMode SearchMode { get; set; } = LayerSearchMode.Exact;
		public LayerSearchFilter SearchFilter { get; set; } = LayerSearchFilter.All;
		public string FilterText { get; set; }
	}

	internal static class LocateUtil
	{
		/// <summary>The standalone tables (flattened) of the map the layers belong to.</summary>
		internal static IReadOnlyList<StandaloneTable> GetStandaloneTablesAsFlatList(IEnumerable<Layer> layers) =>
			layers?.FirstOrDefault()?.Map?.GetStandaloneTablesAsFlattenedList() ?? new List<StandaloneTable>();

		/// <summary>
		/// Null when there is no view or no map.
		/// </summary>
		internal static string GetMapURI(MapViewInternal mapView) => mapView?.Map?.URI;

		/// <summary>The project's locator items (its "LocatorsConnection" container).</summary>
		internal static IEnumerable<Item> GetLocators(this Project project) =>
			(((IInternalProject)project).GetProjectItemContainer("LocatorsConnection") as IEnumerable)?.OfType<Item>() ?? Enumerable.Empty<Item>();
	}

	/// <summary>Tells the find sessions' listeners that a session started delivering results.</summary>
	internal static class FindServiceThread
	{
		internal static event Action<int, bool> FindSessionStarted;

		/// <summary>
		/// With no subscribers, the null-conditional call does nothing.
		/// </summary>
		internal static void FireFindSessionStarted(int findSessionId, bool connectInApplyHandler) =>
			FindSessionStarted?.Invoke(findSessionId, connectInApplyHandler);
	}
}
