using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The search and filter dock pane (esri_knowledgeGraph_searchAndFilterPane): the records of the displayed
  /// data set, its histograms, whose chosen bars filter the records (kept or left out, or by what they connect
  /// to) or select them, and the saved queries of the investigation that shows the data set.
  /// </summary>
  internal class SearchAndFilterPaneVM : DockPane, ISavedQueryManagerHelper
  {
    public SearchAndFilterPaneVM()
    {
      DatasetManagement = new SearchAndFilterDatasetManagement(this);
    }

    public SearchAndFilterDatasetManagement DatasetManagement { get; }

    /// <summary>The records of the displayed data set; none while no data set is displayed.</summary>
    public QueryResultsManager QueryResultsMgr { get; private set; }

    public SavedQueryManager SavedQueryManager { get; private set; }

    public BulkObservableCollection<HistogramCategory> Histograms { get; } = new BulkObservableCollection<HistogramCategory>();

    /// <summary>The filters applied, in order, each with how it applies.</summary>
    public List<(FilterParams Params, FilterOperator Operator)> Filters { get; } = new List<(FilterParams, FilterOperator)>();

    /// <summary>The displayed data set changed: its records and saved queries are taken up, the filters dropped.</summary>
    internal void OnDisplayDatasetChanged(SearchAndFilterDataset dataset)
    {
      Filters.Clear();
      Histograms.Clear();
      QueryResultsMgr = dataset == null ? null
        : new QueryResultsManager(dataset.DataConnection, KnowledgeGraphConstants.KnowledgeGraphQueryResultItemMenuID, true, dataset.InvestigationCimPath, dataset.InstanceID, false);
      SavedQueryManager = dataset == null ? null : new SavedQueryManager(this, dataset.InvestigationCimPath, false);
      NotifyPropertyChanged(nameof(QueryResultsMgr));
      NotifyPropertyChanged(nameof(SavedQueryManager));
    }

    private List<FilterParams> SelectedFilterParams() => Histograms.SelectMany(h => h.GetAllSelectedFilterParams()).ToList();

    public bool CanUse() => DatasetManagement.SelectedDisplayDataset != null && QueryResultsMgr != null;

    /// <summary>A histogram bar is chosen.</summary>
    public bool HasSelection() => SelectedFilterParams().Count > 0;

    public bool CanFilter() => CanUse() && SelectedFilterParams().Any(p => p.CanFilter);

    public bool CanFilterConnected() => CanUse() && SelectedFilterParams().Any(p => p.CanFilter && p is not FilterParams_Connected_Base);

    /// <summary>The chosen bars become filters: their records kept (Equal) or left out (NotEqual).</summary>
    public void DoFilter(FilterOperator op)
    {
      foreach (var filter in SelectedFilterParams().Where(p => p.CanFilter))
        Filters.Add((filter.Clone(), op));
      RefreshHistograms();
    }

    /// <summary>The chosen bars become a filter on what their records connect to.</summary>
    public void DoFilterConnected()
    {
      var chosen = SelectedFilterParams().Where(p => p.CanFilter && p is not FilterParams_Connected_Base).ToList();
      if (chosen.Count == 0)
        return;
      var connected = new FilterParams_Connected(true) { Name = chosen[0].Name, Value = chosen[0].Value, HasSelection = true };
      Filters.Add((connected, FilterOperator.Equal));
      RefreshHistograms();
    }

    private void RefreshHistograms()
    {
      foreach (var histogram in Histograms)
        histogram.Clear(true);
      NotifyPropertyChanged(nameof(Filters));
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

    public ArcGIS.Desktop.KnowledgeGraph.InvestigationSearchMode? GetSearchMode() => null;

    public CIMObject GetCurrentCIMSearchOrQueryDef() => null;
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
