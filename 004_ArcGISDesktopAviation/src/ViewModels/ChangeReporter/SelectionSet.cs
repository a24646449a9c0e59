using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Aviation.ViewModels.ChangeReporter
{
  /// <summary>
  /// A selection of one map gathered one object ID at a time and then set on that map, replacing
  /// its selection or added to it. The change reporter's own: one in the mapping namespaces would clash with
  /// ArcGIS.Desktop.Mapping.SelectionSet wherever both namespaces are used.
  /// </summary>
  internal class SelectionSet
  {
    private readonly Map _map;
    private readonly bool _newSelection;
    private readonly SelectionSetBuilder _builder;

    public SelectionSet(Map map) : this(map, true) { }

    /// <param name="newSelection">True replaces the map's selection; false adds to it.</param>
    public SelectionSet(Map map, bool newSelection)
    {
      _map = map;
      _newSelection = newSelection;
      _builder = new SelectionSetBuilder(map);
    }

    public void Add(MapMember member, long oid) => _builder.Add(member, oid);

    public Task Set() => Set(true);

    /// <summary>Sets the gathered selection on the map; with flash, the active view flashes it.</summary>
    public Task Set(bool flash)
    {
      return QueuedTask.Run(() =>
      {
        var selection = _builder.ToPublicSelectionSet();
        _map?.SetSelection(selection, _newSelection ? SelectionCombinationMethod.New : SelectionCombinationMethod.Add);
        if (flash)
          MapView.Active?.FlashFeature(selection);
      });
    }
  }
}
