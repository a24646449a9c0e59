using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The results' state: their rows, the selection among them and the ribbon states it sets, how the
  /// status bar counts them, the sort and the query limit the next query is run with, and the data model
  /// helpers (domains, display expressions, type images) their values are shown through.
  /// </summary>
  public partial class QueryResultsManager : IDisposable
  {
    private List<QueryResultValue_SelectableObject> _selectedItems = new List<QueryResultValue_SelectableObject>();
    private bool _rowSelectionMode;
    private StatusBarTextMode _statusBarTextMode;
    private bool _isSingleTypeSelected;
    private bool _selectedTypeHasSimpleDisplayExpression;
    private string _sortProperty;

    /// <summary>A display column changed, in the results or in their configuration.</summary>
    public event Action<DisplayColumnUpdateDirection, QueryResultDataColumn> QueryResultDataColumnChanged;

    /// <summary>Rows were added by a query.</summary>
    public event EventHandler NewResultsAdded;

    /// <summary>Named objects were deleted from the graph and the rows showing them removed.</summary>
    public event EventHandler<IEnumerable<QueryResultValue_NamedObject>> ResultsDeleted;

    public ObservableCollection<QueryResultRow> ResultsCollection { get; } = new ObservableCollection<QueryResultRow>();

    /// <summary>The most rows a query returns; int.MaxValue for no limit.</summary>
    public int QueryLimit { get; set; } = int.MaxValue;

    internal DomainHelper DomainHelper { get; } = new DomainHelper();
    internal DisplayExpressionHelper DisplayExpressionHelper { get; } = new DisplayExpressionHelper();
    internal ImageSourceHelper ImageSourceHelper { get; } = new ImageSourceHelper();

    /// <summary>The data model's provenance type; none until InitAsync has read it or when the graph has no provenance.</summary>
    public string DataModelProvenanceTypeName { get; private set; }

    public List<QueryResultValue_SelectableObject> SelectedItems
    {
      get => _selectedItems;
      set => SetProperty(ref _selectedItems, value ?? new List<QueryResultValue_SelectableObject>());
    }

    /// <summary>Whole rows are selected (a type's instances listed), rather than single values.</summary>
    public bool RowSelectionMode
    {
      get => _rowSelectionMode;
      set => SetProperty(ref _rowSelectionMode, value);
    }

    public StatusBarTextMode StatusBarTextMode
    {
      get => _statusBarTextMode;
      set => SetProperty(ref _statusBarTextMode, value);
    }

    public bool IsSingleTypeSelected
    {
      get => _isSingleTypeSelected;
      set => SetProperty(ref _isSingleTypeSelected, value);
    }

    /// <summary>The selected type's display expression is one property, which a query can sort by (SortProperty).</summary>
    public bool SelectedTypeHasSimpleDisplayExpression
    {
      get => _selectedTypeHasSimpleDisplayExpression;
      private set => SetProperty(ref _selectedTypeHasSimpleDisplayExpression, value);
    }

    public string SortProperty
    {
      get => _sortProperty;
      private set => SetProperty(ref _sortProperty, value);
    }

    /// <summary>The columns the results are sorted by, first first.</summary>
    public List<ColumnSortInfo> ColumnSortInfos { get; } = new List<ColumnSortInfo>();

    public Task InitAsync() => PopulateDomains();

    /// <summary>
    /// Reads the data model's entity and relationship types' domains (and its provenance type) again.
    /// </summary>
    public Task PopulateDomains()
    {
      var dataConnection = DataConnection;
      if (dataConnection == null)
        return Task.CompletedTask;
      return QueuedTask.Run(() =>
      {
        DomainHelper.Clear();
        foreach (var typeName in DataModelHelper.GetDataModelEntityTypeNames(dataConnection) ?? Array.Empty<string>())
          DomainHelper.ExtractAndUpdateDomain(typeName, DataModelHelper.GetEntityPropertiesNameAndType(typeName, dataConnection));
        foreach (var typeName in DataModelHelper.GetDataModelRelationshipTypeNames(dataConnection) ?? Array.Empty<string>())
          DomainHelper.ExtractAndUpdateDomain(typeName, DataModelHelper.GetRelationshipPropertiesNameAndType(typeName, dataConnection));
        DataModelProvenanceTypeName = KnowledgeGraphModule.KGService_GetSupportsProvenance_IgnoreExceptions(dataConnection.ToXml())
          ? DataModelHelper.GetProvenanceTypeName(dataConnection) : null;
        if (!string.IsNullOrEmpty(DataModelProvenanceTypeName))
          DomainHelper.ExtractAndUpdateDomain(DataModelProvenanceTypeName, DataModelHelper.GetProvenancePropertiesNameAndType(dataConnection));
      });
    }

    /// <summary>
    /// The type the results list: a type whose display expression is one property is sorted by it.
    /// </summary>
    public Task UpdateSortPropertyAsync(string typeName, KnowledgeGraphItemType dataset)
    {
      string propertyName = null;
      var hasSimple = !string.IsNullOrEmpty(typeName) && DisplayExpressionHelper.HasSimplePropertyDisplayExpression(typeName, out propertyName);
      SelectedTypeHasSimpleDisplayExpression = hasSimple;
      SortProperty = hasSimple ? propertyName : null;
      return Task.CompletedTask;
    }

    public void ClearSortInfo()
    {
      ColumnSortInfos.Clear();
      SortProperty = null;
    }

    /// <summary>A type left the data model: its display expression, image and domains go.</summary>
    public async Task DeleteTypeInfoAsync(string typeName)
    {
      await DisplayExpressionHelper.DeleteDisplayExpressionAsync(typeName);
      ImageSourceHelper.RemoveImageSource(typeName);
      DomainHelper.DomainMap.Remove(typeName);
    }

    public void RaiseQueryResultDataColumnChangedEvent(DisplayColumnUpdateDirection updateDirection, QueryResultDataColumn column)
    {
      QueryResultDataColumnChanged?.Invoke(updateDirection, column);
    }

    public void InvokeNewResultsAdded() => NewResultsAdded?.Invoke(this, EventArgs.Empty);

    public void InvokeResultsDeleted(IEnumerable<QueryResultValue_NamedObject> deletedValues) => ResultsDeleted?.Invoke(this, deletedValues);

    /// <summary>Every selectable value of the rows.</summary>
    private IEnumerable<QueryResultValue_SelectableObject> SelectableValues()
    {
      return ResultsCollection.SelectMany(row => row.Values).OfType<QueryResultValue_SelectableObject>().Distinct();
    }

    public void SelectAll()
    {
      var all = SelectableValues().ToList();
      foreach (var item in all)
        item.IsSelected = true;
      SelectedItems = all;
    }

    public void ClearSelection()
    {
      foreach (var item in _selectedItems)
        item.IsSelected = false;
      SelectedItems = new List<QueryResultValue_SelectableObject>();
    }

    public void ClearResults()
    {
      ClearSelection();
      ResultsCollection.Clear();
      UniqueNamedObjects.Clear();
      RelatedNamedObjects.Clear();
    }

    /// <summary>The state is on while the selection is not empty and holds provenance source rows only.</summary>
    public void SetSelectionContainsOnlyProvenanceSourceRowsState(string stateID)
    {
      SetPaneState(stateID, _selectedItems.Count > 0 && _selectedItems.All(item => item is QueryResultValue_SelectableProvenanceSource));
    }

    /// <summary>The state is on while the selection is not empty and holds provenance records only.</summary>
    public void SetSelectionContainsOnlyProvenanceRecordsRelatedState(string stateID)
    {
      var provenanceTypeName = DataModelProvenanceTypeName;
      SetPaneState(stateID, !string.IsNullOrEmpty(provenanceTypeName) && _selectedItems.Count > 0
        && _selectedItems.All(item => item is QueryResultValue_NamedObject namedObject && namedObject.Type == provenanceTypeName));
    }

    private void SetPaneState(string stateID, bool active)
    {
      if (!SelectionAffectsRibbon)
        return;
      var state = FrameworkApplication.Panes?.ActivePane?.State;
      if (active)
        state?.Activate(stateID);
      else
        state?.Deactivate(stateID);
    }

    public void Dispose()
    {
      ClearResults();
      DomainHelper.Clear();
    }
  }
}
