using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The results' selection by type and object ID (as a layer's selection is given and read), and the rows
  /// of deleted named objects taken out.
  /// </summary>
  public partial class QueryResultsManager
  {
    /// <summary>The named objects of the rows, with the type and object ID they are selected by.</summary>
    private IEnumerable<QueryResultValue_NamedObject> NamedObjectValues() => SelectableValues().OfType<QueryResultValue_NamedObject>();

    /// <summary>
    /// Combines the named objects of the given types and object IDs with the selection: New selects just
    /// them, Add adds them, Subtract takes them out, And keeps the selected ones among them, XOR toggles them.
    /// </summary>
    public void SelectResultItems(Dictionary<string, List<long>> typedOIDs, SelectionCombinationMethod method)
    {
      bool isGiven(QueryResultValue_NamedObject item) => typedOIDs != null && typedOIDs.TryGetValue(item.Type, out var oids) && oids.Contains(item.ObjectID);
      var selected = new HashSet<QueryResultValue_SelectableObject>(_selectedItems);
      foreach (var item in NamedObjectValues())
      {
        var given = isGiven(item);
        var isSelected = method switch
        {
          SelectionCombinationMethod.New => given,
          SelectionCombinationMethod.Add => selected.Contains(item) || given,
          SelectionCombinationMethod.Subtract => selected.Contains(item) && !given,
          SelectionCombinationMethod.And => selected.Contains(item) && given,
          SelectionCombinationMethod.XOR => selected.Contains(item) != given,
          _ => selected.Contains(item),
        };
        if (isSelected)
          selected.Add(item);
        else
          selected.Remove(item);
      }
      foreach (var item in _selectedItems.Except(selected))
        item.IsSelected = false;
      foreach (var item in selected)
        item.IsSelected = true;
      SelectedItems = selected.ToList();
    }

    /// <summary>The selected named objects' object IDs by type.</summary>
    public Dictionary<string, List<long>> GetSelectedItemsAsTypeOIDs()
    {
      return _selectedItems.OfType<QueryResultValue_NamedObject>()
        .GroupBy(item => item.Type)
        .ToDictionary(group => group.Key, group => group.Select(item => item.ObjectID).Distinct().ToList());
    }

    /// <summary>The rows that show a deleted named object go, and it leaves the selection and the named objects.</summary>
    public void DeleteResultItems(IReadOnlyDictionary<string, List<object>> typedIDs)
    {
      if (typedIDs == null || typedIDs.Count == 0)
        return;
      bool isDeleted(QueryResultValue value) => value is QueryResultValue_NamedObject item
        && typedIDs.TryGetValue(item.Type, out var ids) && ids.Any(id => string.Equals(id?.ToString(), item.ID?.ToString()));
      foreach (var row in ResultsCollection.Where(row => row.Values.Any(isDeleted)).ToList())
        ResultsCollection.Remove(row);
      foreach (var key in UniqueNamedObjects.Where(kvp => isDeleted(kvp.Value)).Select(kvp => kvp.Key).ToList())
        UniqueNamedObjects.Remove(key);
      if (_selectedItems.Any(isDeleted))
        SelectedItems = _selectedItems.Where(item => !isDeleted(item)).ToList();
    }
  }
}
