using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.KnowledgeGraph;
using ItemType = ArcGIS.Core.CIM.KGPathFilterItemType;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>A view whose results the user limits to some of the graph's types.</summary>
  public interface ISupportTypeFilter
  {
    TypeFilter TypeFilter { get; }
  }

  /// <summary>
  /// The types a search or a computation is limited to: the data model's types of the search
  /// scope (entity types, relationship types, both, or the provenance type), each selectable.
  /// </summary>
  public class TypeFilter
  {
    public enum NoTypeMeansAllTypesForFilterCount { No, Yes }

    public enum InitiallySelectType { No, Yes }

    private readonly NoTypeMeansAllTypesForFilterCount _noTypeMeansAllTypes;
    private readonly InitiallySelectType _initiallySelectType;
    private InvestigationSearchScope _searchScope;
    private CIMWorkspaceConnection _dataConnection;

    public TypeFilter(NoTypeMeansAllTypesForFilterCount noTypeMeansAllTypes, InitiallySelectType initiallySelectType,
      InvestigationSearchScope searchScope, CIMWorkspaceConnection dataConnection, HashSet<string> selectedTypes)
    {
      _noTypeMeansAllTypes = noTypeMeansAllTypes;
      _initiallySelectType = initiallySelectType;
      _searchScope = searchScope;
      _dataConnection = dataConnection;
      if (dataConnection != null)
        _ = RefreshTypeFiltersAsync(selectedTypes);
    }

    /// <summary>Raised when the types or their selection change.</summary>
    public event EventHandler FiltersChanged;

    public ObservableCollection<TypeFilterInfoModel> TypeFilters { get; } = new ObservableCollection<TypeFilterInfoModel>();

    /// <summary>A new scope lists the scope's types again; names selected before stay selected.</summary>
    public InvestigationSearchScope SearchScope
    {
      get => _searchScope;
      set
      {
        if (_searchScope == value)
          return;
        _searchScope = value;
        _ = RefreshTypeFiltersAsync(null);
      }
    }

    public void UpdateConnection(CIMWorkspaceConnection dataConnection, HashSet<string> selectedTypes)
    {
      _dataConnection = dataConnection;
      _ = RefreshTypeFiltersAsync(selectedTypes);
    }

    public void SetSelectedTypes(HashSet<string> selectedTypes)
    {
      foreach (var typeFilter in TypeFilters)
        typeFilter.IsSelected = selectedTypes.Contains(typeFilter.Name);
      FiltersChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// The names of the selected types; when none is selected, every listed type's name if no type
    /// means all types, else none.
    /// </summary>
    public string[] GetTypeFilters()
    {
      var selected = TypeFilters.Where(tf => tf.IsSelected).Select(tf => tf.Name).ToArray();
      if (selected.Length == 0 && _noTypeMeansAllTypes == NoTypeMeansAllTypesForFilterCount.Yes)
        return TypeFilters.Select(tf => tf.Name).ToArray();
      return selected;
    }

    /// <summary>
    /// Lists the scope's types from the data model. A type is selected when its name is among the
    /// given ones (null keeps the current selection); with no name given, as the filter selects
    /// types initially.
    /// </summary>
    public async Task RefreshTypeFiltersAsync(HashSet<string> selectedTypes)
    {
      selectedTypes ??= TypeFilters.Where(tf => tf.IsSelected).Select(tf => tf.Name).ToHashSet();
      var dataConnection = _dataConnection;
      var scope = _searchScope;
      var types = dataConnection == null ? new List<(string Name, ItemType Type)>() : await QueuedTask.Run(() =>
      {
        var list = new List<(string Name, ItemType Type)>();
        if (scope == InvestigationSearchScope.Entities || scope == InvestigationSearchScope.Both)
          list.AddRange((DataModelHelper.GetDataModelEntityTypeNames(dataConnection) ?? Array.Empty<string>()).Select(n => (n, ItemType.Entity)));
        if (scope == InvestigationSearchScope.Relationships || scope == InvestigationSearchScope.Both)
          list.AddRange((DataModelHelper.GetDataModelRelationshipTypeNames(dataConnection) ?? Array.Empty<string>()).Select(n => (n, ItemType.Relationship)));
        if (scope == InvestigationSearchScope.Provenance && DataModelHelper.GetProvenanceTypeName(dataConnection) is string provenanceTypeName)
          list.Add((provenanceTypeName, ItemType.Entity));
        return list;
      });
      TypeFilters.Clear();
      foreach (var type in types.OrderBy(t => t.Name))
      {
        TypeFilters.Add(new TypeFilterInfoModel
        {
          Name = type.Name,
          ItemType = type.Type,
          IsSelected = selectedTypes.Count > 0 ? selectedTypes.Contains(type.Name) : _initiallySelectType == InitiallySelectType.Yes
        });
      }
      FiltersChanged?.Invoke(this, EventArgs.Empty);
    }
  }
}
