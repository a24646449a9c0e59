using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The search and filter dock pane (esri_knowledgeGraph_searchAndFilterPane): the records of the displayed
  /// data set, its histograms (the counts per entity type, per relationship type and per property), whose
  /// chosen bars filter the records and the counts (kept or left out, or by what they connect to) or select
  /// them, and the saved queries of the investigation that shows the data set.
  /// </summary>
  internal class SearchAndFilterPaneVM : DockPane, ISavedQueryManagerHelper, IKnowledgeGraphQueryCallback
  {
    private QueryHelper _queryHelper;
    private Dictionary<string, List<object>> _entityTypes;
    private Dictionary<string, List<object>> _relationshipTypes;
    private string _recordsQuery;

    public SearchAndFilterPaneVM()
    {
      DatasetManagement = new SearchAndFilterDatasetManagement(this);
    }

    public SearchAndFilterDatasetManagement DatasetManagement { get; }

    /// <summary>The records of the displayed data set; none while no data set is displayed.</summary>
    public QueryResultsManager QueryResultsMgr { get; private set; }

    public SavedQueryManager SavedQueryManager { get; private set; }

    public BulkObservableCollection<IHistogramCategory> Histograms { get; } = new BulkObservableCollection<IHistogramCategory>();

    /// <summary>The filters applied, in order; the records and the counts follow them.</summary>
    public List<Filter> Filters { get; } = new List<Filter>();

    /// <summary>The displayed data set changed: its records, histograms and saved queries are taken up, the filters dropped.</summary>
    internal void OnDisplayDatasetChanged(SearchAndFilterDataset dataset)
    {
      Filters.Clear();
      foreach (var histogram in Histograms)
        histogram.CancelQuery();
      Histograms.Clear();
      QueryResultsMgr = dataset == null ? null
        : new QueryResultsManager(dataset.DataConnection, KnowledgeGraphConstants.KnowledgeGraphQueryResultItemMenuID, true, dataset.InvestigationCimPath, dataset.InstanceID, false);
      SavedQueryManager = dataset == null ? null : new SavedQueryManager(this, dataset.InvestigationCimPath, false);
      _queryHelper = dataset == null ? null : new QueryHelper(this, dataset.DataConnection);
      NotifyPropertyChanged(nameof(QueryResultsMgr));
      NotifyPropertyChanged(nameof(SavedQueryManager));
      if (dataset != null)
        _ = LoadDatasetAsync(dataset);
    }

    /// <summary>
    /// The data set's entity and relationship types (each with all its records) make the universe of the
    /// histograms and the records.
    /// </summary>
    private async Task LoadDatasetAsync(SearchAndFilterDataset dataset)
    {
      var histograms = await QueuedTask.Run(() =>
      {
        var dataModel = DataModelHelper.GetDataModel(dataset.DataConnection);
        _entityTypes = dataModel?.GraphEntityTypes.Names.ToDictionary(name => name.ToString(), name => (List<object>)null) ?? new Dictionary<string, List<object>>();
        _relationshipTypes = dataModel?.GraphRelationshipTypes.Names.ToDictionary(name => name.ToString(), name => (List<object>)null) ?? new Dictionary<string, List<object>>();
        var kgDataConnection = XmlUtil.UpgradeAndDeserializeCIMObject(KnowledgeGraphModule.KnowledgeGraphService.GetKnowledgeGraphDataConnectionFromWorkspaceConnection(XmlUtil.ToXml(dataset.DataConnection))) as CIMKnowledgeGraphDataConnection;
        return new IHistogramCategory[]
        {
          new HistogramCategoryQueryEntityTypeCounts(kgDataConnection) { Name = Properties.Resources.EntityTypes },
          new HistogramCategoryQueryRelationshipTypeCounts(kgDataConnection) { Name = Properties.Resources.RelationshipTypes },
          new HistogramPropertiesList(kgDataConnection) { Name = Properties.Resources.Properties }
        };
      });
      if (DatasetManagement.SelectedDisplayDataset != dataset)
        return;
      Histograms.AddRange_FireReset(histograms);
      await ApplyFiltersAsync(false);
    }

    /// <summary>
    /// The histograms count the records that the filters keep, and the records are queried anew under them.
    /// </summary>
    private Task ApplyFiltersAsync(bool preserveDisplayedItemsCount)
    {
      var queryHelper = _queryHelper;
      var results = QueryResultsMgr;
      if (queryHelper == null || _entityTypes == null)
        return Task.CompletedTask;
      var filters = Filters.ToList();
      return QueuedTask.Run(() =>
      {
        foreach (var histogram in Histograms)
        {
          if (histogram is HistogramCategoryQueryEntityTypeCounts entities)
            entities.SetUniverse(_entityTypes, filters, preserveDisplayedItemsCount);
          else if (histogram is HistogramCategoryQueryRelationshipTypeCounts relationships)
            relationships.SetUniverse(_relationshipTypes, filters, preserveDisplayedItemsCount);
          else if (histogram is HistogramListBase list)
            list.SetUniverse(_entityTypes, _relationshipTypes, filters, preserveDisplayedItemsCount);
        }
        queryHelper.CancelAllQueries();
        results.ClearResults();
        var hasInclusion = Filter.FilterListContainsProvenanceInclusion(filters);
        var hasExclusion = Filter.FilterListContainsProvenanceExclusion(filters);
        var bindNames = new List<string>();
        var bindParams = new List<esriDataSourcesGDB.IGraphValue>();
        var sb = new StringBuilder();
        foreach (var (types, kind) in new[] { (_entityTypes, ObjectTypeKind.Entity), (_relationshipTypes, ObjectTypeKind.Relationship) })
        {
          if (types.Count == 0)
            continue;
          var forbidden = Filter.GetAllObjectTypes(kind, filters, types.Keys);
          var (whereMatch, whereMiss) = Filter.MakeWhereExpressionDictsForTypes(filters,
            new Filter.WhereExpressionInput(kind, forbidden, "x", "p", queryHelper.DataConnection));
          queryHelper.AppendQueryUsingTypeAndIDs(sb, types, kind == ObjectTypeKind.Entity, "x", "RETURN x", bindNames, bindParams,
            null, null, whereMatch, hasInclusion ? "p" : null, hasExclusion ? whereMiss : null, hasExclusion ? "p" : null);
        }
        _recordsQuery = sb.ToString();
        if (sb.Length > 0)
          queryHelper.SendDirectQuery(_recordsQuery, null, true, bindNames, bindParams,
            hasInclusion || hasExclusion ? esriDataSourcesGDB.esriProvenanceBehavior.esriProvenanceBehaviorIncludeProvenance : esriDataSourcesGDB.esriProvenanceBehavior.esriProvenanceExclude);
      });
    }

    #region IKnowledgeGraphQueryCallback
    public void OnQueryCallback(int queryID, esriDataSourcesGDB.IGraphRow graphRow)
    {
      if (QueryResultsMgr != null && !QueryResultsMgr.AddQueryResult(graphRow))
        _queryHelper?.CancelQuery(queryID);
    }

    public void OnQueryDone(int queryID, bool wasCancelled) => QueryResultsMgr?.InvokeNewResultsAdded();

    public void OnQueryResultsColumns(int queryID, string[] colNames) => QueryResultsMgr?.SetQueryResultsColumns(colNames);

    public void OnQueryError(int queryID, long errorCode, string errorMessage) => QueryResultsMgr?.InvokeNewResultsAdded();
    #endregion

    private List<FilterParams> SelectedFilterParams() => Histograms.SelectMany(h => h.GetAllSelectedFilterParams()).ToList();

    public bool CanUse() => DatasetManagement.SelectedDisplayDataset != null && QueryResultsMgr != null;

    /// <summary>A histogram bar is chosen.</summary>
    public bool HasSelection() => SelectedFilterParams().Count > 0;

    public bool CanFilter() => CanUse() && SelectedFilterParams().Any(p => p.CanFilter);

    public bool CanFilterConnected() => CanUse() && SelectedFilterParams().Any(p => p.CanFilter && p is not FilterParams_Connected_Base);

    /// <summary>The chosen bars become filters: their records kept (Equal) or left out (NotEqual).</summary>
    public void DoFilter(FilterOperator op)
    {
      var chosen = SelectedFilterParams().Where(p => p.CanFilter).Select(p => p.Clone()).ToList();
      if (chosen.Count == 0)
        return;
      Filters.Add(new Filter(chosen, op, QueryResultsMgr?.DataConnection));
      RefreshHistograms();
    }

    /// <summary>The chosen bars become a filter on what their records connect to.</summary>
    public void DoFilterConnected()
    {
      var chosen = SelectedFilterParams().Where(p => p.CanFilter && p is not FilterParams_Connected_Base).ToList();
      if (chosen.Count == 0)
        return;
      var connected = new FilterParams_Connected(true) { Name = chosen[0].Name, Value = chosen[0].Value, HasSelection = true };
      Filters.Add(new Filter(new List<FilterParams> { connected }, FilterOperator.Equal, QueryResultsMgr?.DataConnection));
      RefreshHistograms();
    }

    private void RefreshHistograms()
    {
      NotifyPropertyChanged(nameof(Filters));
      _ = ApplyFiltersAsync(true);
    }

    /// <summary>The records of the chosen bars, as a selection of the named objects by type.</summary>
    public Task<NamedObjectSelection> GetHistogramNamedObjectSelectionAsync(bool selectedOnly)
    {
      var selection = new NamedObjectSelection { DataConnection = QueryResultsMgr?.DataConnection };
      var chosen = SelectedFilterParams();
      if (QueryResultsMgr == null || chosen.Count == 0)
        return Task.FromResult(selection);
      var types = new HashSet<string>(chosen.Where(p => !p.IsTotal).Select(p => p.Name));
      var records = selectedOnly ? QueryResultsMgr.SelectedItems.OfType<QueryResultValue_NamedObject>() : QueryResultsMgr.UniqueNamedObjects.Values;
      foreach (var record in records.Where(r => chosen.Any(p => p.IsTotal) || types.Contains(r.Type)))
      {
        if (!selection.SelectionByType.TryGetValue(record.Type, out var ids))
          selection.SelectionByType[record.Type] = ids = new List<long>();
        if (!ids.Contains(record.ObjectID))
          ids.Add(record.ObjectID);
      }
      return Task.FromResult(selection);
    }

    /// <summary>The chosen bars' records make a new selection of the records, or are added to it or taken from it.</summary>
    public async Task DoSelectionAsync(SelectionCombinationMethod method)
    {
      if (!CanUse())
        return;
      var chosen = await GetHistogramNamedObjectSelectionAsync(false);
      var current = method == SelectionCombinationMethod.New ? new List<QueryResultValue_SelectableObject>() : QueryResultsMgr.SelectedItems.ToList();
      var records = QueryResultsMgr.UniqueNamedObjects.Values
        .Where(r => chosen.SelectionByType.TryGetValue(r.Type, out var ids) && ids.Contains(r.ObjectID)).ToList();
      if (method == SelectionCombinationMethod.Subtract)
        current.RemoveAll(item => records.Contains(item));
      else
        current.AddRange(records.Where(r => !current.Contains(r)));
      QueryResultsMgr.SelectedItems = current;
    }

    public Task ClearSelectionAsync()
    {
      QueryResultsMgr?.ClearSelection();
      return Task.CompletedTask;
    }

    /// <summary>Some of the chosen bars' records are selected; unknown (null) without records.</summary>
    public bool? SelectedItemsContainSelection()
    {
      var selected = QueryResultsMgr?.SelectedItems;
      if (selected == null)
        return null;
      var chosen = GetHistogramNamedObjectSelectionAsync(false).Result;
      return selected.OfType<QueryResultValue_NamedObject>().Any(r => chosen.SelectionByType.TryGetValue(r.Type, out var ids) && ids.Contains(r.ObjectID));
    }

    /// <summary>Records are selected and all come from the displayed data set's service.</summary>
    public bool ResultsHasSelectionFromSameService()
    {
      var selected = QueryResultsMgr?.SelectedItems;
      return selected != null && selected.Count > 0
        && selected.OfType<QueryResultValue_NamedObject>().All(r => r.DataConnection == null || Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(r.DataConnection)
          == Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(QueryResultsMgr.DataConnection));
    }

    #region ISavedQueryManagerHelper
    public uint InstanceID => DatasetManagement.SelectedDisplayDataset?.InstanceID ?? 0;

    public void SavedQuerySelectionChanged(SavedQueryGroupItem query, ISavedQueryManagerHelper.SavedQuerySelectionChangedReason reason) => NotifyPropertyChanged(nameof(SavedQueryManager));

    public void QuerySaved(SavedQueryGroupItem query) => NotifyPropertyChanged(nameof(SavedQueryManager));

    /// <summary>The pane's records come from a query (the one its filters make).</summary>
    public ArcGIS.Desktop.KnowledgeGraph.InvestigationSearchMode? GetSearchMode() => ArcGIS.Desktop.KnowledgeGraph.InvestigationSearchMode.Query;

    public CIMObject GetCurrentCIMSearchOrQueryDef()
    {
      return new CIMKnowledgeGraphQueryDefinition
      {
        Name = SavedQueryManager?.SelectedSavedQuery?.Name,
        OpenCypherQuery = _recordsQuery,
        ProvenanceBehavior = Filter.FilterListContainsProvenanceInclusion(Filters) || Filter.FilterListContainsProvenanceExclusion(Filters)
          ? ProvenanceBehavior.UseProvenance : ProvenanceBehavior.UseNoProvenance
      };
    }
    #endregion
  }

  /// <summary>A data set that the pane can display: the investigation view's data connection.</summary>
  internal class SearchAndFilterDataset
  {
    public SearchAndFilterDataset(Pane pane, CIMWorkspaceConnection dataConnection, string investigationCimPath, uint instanceID)
    {
      Pane = pane;
      DataConnection = dataConnection;
      InvestigationCimPath = investigationCimPath;
      InstanceID = instanceID;
    }

    public Pane Pane { get; }
    public CIMWorkspaceConnection DataConnection { get; }
    public string InvestigationCimPath { get; }
    public uint InstanceID { get; }
  }

  /// <summary>
  /// The data sets the pane can display, one an open investigation view: the activated view's is displayed;
  /// a closed view's is dropped.
  /// </summary>
  internal class SearchAndFilterDatasetManagement
  {
    private readonly SearchAndFilterPaneVM _pane;

    public SearchAndFilterDatasetManagement(SearchAndFilterPaneVM pane) => _pane = pane;

    public List<SearchAndFilterDataset> DisplayDatasets { get; } = new List<SearchAndFilterDataset>();

    public SearchAndFilterDataset SelectedDisplayDataset { get; private set; }

    internal void OnPaneActivated(Pane pane)
    {
      if (pane is not KnowledgeGraphViewVM view)
        return;
      var dataset = DisplayDatasets.FirstOrDefault(d => d.Pane == pane);
      if (dataset == null)
        DisplayDatasets.Add(dataset = new SearchAndFilterDataset(pane, view.DataConnection, view.InvestigationCimPath, (uint)pane.InstanceID));
      if (dataset == SelectedDisplayDataset)
        return;
      SelectedDisplayDataset = dataset;
      _pane.OnDisplayDatasetChanged(dataset);
    }

    internal void OnPaneClosed(Pane pane)
    {
      var dataset = DisplayDatasets.FirstOrDefault(d => d.Pane == pane);
      if (dataset == null)
        return;
      DisplayDatasets.Remove(dataset);
      if (dataset != SelectedDisplayDataset)
        return;
      SelectedDisplayDataset = DisplayDatasets.LastOrDefault();
      _pane.OnDisplayDatasetChanged(SelectedDisplayDataset);
    }
  }
}
