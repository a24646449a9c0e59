using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DefenseMapping.ViewModels
{
  internal partial class SelectionQueryManager
  {
    /// <summary>
    /// The selection by layer: the ids under each layer's node of the tree, or (esri) the active map's own selection,
    /// read on the worker thread.
    /// </summary>
    internal Dictionary<MapMember, List<long>> GetSelection(bool esri)
    {
      if (esri)
        return MapView.Active?.Map?.GetSelection()?.ToDictionary() ?? new Dictionary<MapMember, List<long>>();
      var selection = new Dictionary<MapMember, List<long>>();
      foreach (var item in _treeVM?.Items ?? Enumerable.Empty<TreeViewObjectViewModel>())
      {
        if (item.Item is MapMember member)
          selection[member] = item.Children.Cast<TreeViewObjectViewModel>().Select(child => (long)child.Item).ToList();
      }
      return selection;
    }
  }
}
