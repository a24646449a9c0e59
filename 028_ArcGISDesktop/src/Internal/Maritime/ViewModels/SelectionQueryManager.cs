using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Maritime.ViewModels
{
  /// <summary>
  /// Builds the selection tree's nodes from a map selection (a node per map member, a child per
  /// selected object id) and replaces the ids' labels by the layers' display expressions.
  /// </summary>
  internal class SelectionQueryManager
  {
    private readonly SelectionTreeViewVM _treeVM;

    public SelectionQueryManager(SelectionTreeViewVM viewmodel)
    {
      _treeVM = viewmodel;
    }

    public ObservableCollection<SelectionTreeViewObjectViewModel> GetItems(Dictionary<MapMember, List<long>> selection)
    {
      var items = new ObservableCollection<SelectionTreeViewObjectViewModel>();
      foreach (var kvp in selection)
      {
        var rootItem = new SelectionTreeViewObjectViewModel(_treeVM, kvp.Key, "Name", null);
        if (rootItem.Children == null)
          rootItem.Children = new ObservableCollection<TreeViewItemViewModel>();
        foreach (long oid in kvp.Value)
          rootItem.Children.Add(new SelectionTreeViewObjectViewModel(_treeVM, oid, rootItem));
        items.Add(rootItem);
      }

      // The tree is returned at once with the ids as labels; the display expressions follow.
      MaritimeUtilities.NonAwaitCall(() => SetDisplayExpressions(items, selection));
      return items;
    }

    private Task SetDisplayExpressions(IEnumerable<SelectionTreeViewObjectViewModel> items, Dictionary<MapMember, List<long>> selection)
    {
      var queries = items.Where(item => item.Item is Layer layer && selection.TryGetValue(layer, out var oids) && oids != null && oids.Count > 0)
                         .Select(item => SetDisplayExpressions(item, selection[(MapMember)item.Item]));
      return Task.WhenAll(queries);
    }

    internal async Task SetDisplayExpressions(SelectionTreeViewObjectViewModel item, IEnumerable<long> oids)
    {
      if (item?.Item is not IDisplayTable table)
        return;

      // The query wants the ids in order; the labels are found back by binary search.
      var orderedOids = oids.OrderBy(id => id).ToList();
      string[] expressions = await QueuedTask.Run(() => table.GetDisplayExpressions(orderedOids).ToArray());

      foreach (var subItem in item.Children.Cast<SelectionTreeViewObjectViewModel>())
      {
        var index = orderedOids.BinarySearch((long)subItem.Item);
        if (index > -1)
          subItem.DisplayValue = expressions[index];
      }
    }
  }
}
