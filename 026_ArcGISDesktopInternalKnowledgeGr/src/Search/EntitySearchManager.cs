using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Core.Internal.CIM;
using esriDataSourcesGDB;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Search
{
  /// <summary>
  /// The entity search behind the entity search control: it searches the graph's entities of the
  /// selected types for a text, holds the found entities as result items and reports the one the
  /// user picks, with the context it was picked in.
  /// </summary>
  public class EntitySearchManager : IKnowledgeGraphQueryCallback
  {
    private readonly QueryHelper _queryHelper;
    private readonly List<EntitySearchResultItem> _pending = new List<EntitySearchResultItem>();
    private readonly object _pendingLock = new object();
    private CIMWorkspaceConnection _dataConnection;

    public EntitySearchManager(CIMWorkspaceConnection dataConnection) : this(dataConnection, null)
    {
    }

    /// <param name="selectedTypes">The entity types the search starts filtered to; none means all.</param>
    public EntitySearchManager(CIMWorkspaceConnection dataConnection, HashSet<string> selectedTypes)
    {
      _dataConnection = dataConnection;
      _queryHelper = new QueryHelper(this, dataConnection);
      TypeFilters = new TypeFilter(TypeFilter.NoTypeMeansAllTypesForFilterCount.Yes, TypeFilter.InitiallySelectType.No,
        InvestigationSearchScope.Entities, dataConnection, selectedTypes ?? new HashSet<string>());
      TypeFilters.FiltersChanged += (s, e) => FiltersChanged?.Invoke();
      EntityTypesView = CollectionViewSource.GetDefaultView(TypeFilters.TypeFilters);
      _ = UpdateIsSearchSupportedAsync();
    }

    public event Action SearchFinished;
    public event Action FiltersChanged;
    public event Action<object, EntitySearchResultItem> SelectedEntityChanged;

    public TypeFilter TypeFilters { get; }
    public ObservableCollection<TypeFilterInfoModel> TypeFilterTags => TypeFilters.TypeFilters;
    public ICollectionView EntityTypesView { get; }
    public ObservableCollection<EntitySearchResultItem> SearchResult { get; } = new ObservableCollection<EntitySearchResultItem>();
    public bool IsSearchSupported { get; private set; } = true;

    private async Task UpdateIsSearchSupportedAsync()
    {
      var dataConnection = _dataConnection;
      if (dataConnection == null)
        return;
      IsSearchSupported = await QueuedTask.Run(() => KnowledgeGraphModule.KGService_SupportsSearch(XmlUtil.ToXml<CIMWorkspaceConnection>(dataConnection)));
    }

    public void UpdateDataConnectionAndRelatedProperties(CIMWorkspaceConnection dataConnection)
    {
      _dataConnection = dataConnection;
      _queryHelper.CancelAllQueries();
      _queryHelper.DataConnection = dataConnection;
      TypeFilters.UpdateConnection(dataConnection, null);
      _ = UpdateIsSearchSupportedAsync();
    }

    public void PerformEntitySearch(string text, bool isNumericSearch) => PerformEntitySearch(null, text, isNumericSearch);

    /// <summary>
    /// Searches the entities of the given type (or of the selected type filters) for the text;
    /// the results come in through the query callback and SearchFinished reports the end.
    /// </summary>
    public void PerformEntitySearch(string entityType, string text, bool isNumericSearch)
    {
      _queryHelper.CancelAllQueries();
      lock (_pendingLock)
        _pending.Clear();
      var types = string.IsNullOrEmpty(entityType) ? TypeFilters.GetTypeFilters() : new[] { entityType };
      _queryHelper.Search(text, quaraRel.esriGraphSearchTarget.esriGraphSearchTargetEntities, int.MaxValue, 0, types);
    }

    public void ClearSearchResult()
    {
      _queryHelper.CancelAllQueries();
      lock (_pendingLock)
        _pending.Clear();
      SearchResult.Clear();
    }

    public void SelectEntity(object context, EntitySearchResultItem item) => SelectedEntityChanged?.Invoke(context, item);

    /// <summary>
    /// A new entity of the chosen type: a result item captioned with the type, reported as picked.
    /// </summary>
    public Task CreateEntityResultItemFromTypeFilter(TypeFilterInfoModel typeFilter)
    {
      SelectEntity(typeFilter, new EntitySearchResultItem(typeFilter.Name));
      return Task.CompletedTask;
    }

    #region IKnowledgeGraphQueryCallback
    void IKnowledgeGraphQueryCallback.OnQueryCallback(int queryID, IGraphRow graphRow)
    {
      if (graphRow == null || _queryHelper.IsQueryCancelled(queryID) || graphRow[0] is not IGraphEntityValue graphEntity)
        return;
      var entity = QueryResultValue_Entity.CreateInstance_NoTracking(graphEntity, null, _dataConnection);
      lock (_pendingLock)
        _pending.Add(new EntitySearchResultItem(entity.DisplayExpressionValue, entity));
    }

    void IKnowledgeGraphQueryCallback.OnQueryResultsColumns(int queryID, string[] colNames)
    {
    }

    void IKnowledgeGraphQueryCallback.OnQueryDone(int queryID, bool wasCancelled)
    {
      if (!wasCancelled)
        Finish();
    }

    void IKnowledgeGraphQueryCallback.OnQueryError(int queryID, long errorCode, string errorMessage)
    {
      lock (_pendingLock)
        _pending.Clear();
      Finish();
    }

    /// <summary>The found items replace the results on the UI thread, then SearchFinished.</summary>
    private void Finish()
    {
      List<EntitySearchResultItem> found;
      lock (_pendingLock)
      {
        found = _pending.ToList();
        _pending.Clear();
      }
      void fill()
      {
        SearchResult.Clear();
        foreach (var item in found)
          SearchResult.Add(item);
      }
      var dispatcher = System.Windows.Application.Current?.Dispatcher;
      if (dispatcher == null || dispatcher.CheckAccess())
        fill();
      else
        dispatcher.Invoke(fill);
      SearchFinished?.Invoke();
    }
    #endregion
  }
}
