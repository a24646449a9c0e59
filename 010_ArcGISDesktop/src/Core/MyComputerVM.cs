/*
 * Holds the computer root of the browse tree. On the first InitializeAsync it loads its children,
 * then loads the children of each child whose cached item is a desktop item flagged as a special
 * folder, one after another. No placeholder child is added, and SortChildren is empty, so the
 * loaded order is kept.
 */
using ArcGIS.Core.Hosting;
using ArcGIS.Desktop.Framework.Utilities;
using System;
using System.Threading.Tasks;
using QuaneniaSoftware.Windows.Data;
using System.Windows.Controls;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Core
{
  internal class MyComputerVM : ItemBaseVM, IRootVM
  {
    public MyComputerVM(ContentRootVM parent)
      : base(parent, null, false, true)
    {
      this.ItemTypeID = "esri_browsePlaces_Computer";

      Children = new System.Collections.ObjectModel.ObservableCollection<TreeViewItemViewModel>();

      var binding = new CollectionBindingHelper();
      binding.EnableCollectionSynchronization(_children, _vmLock);
    }

    internal override async Task InitializeAsync()
    {
      if (!_initialized)
      {
        await GetChildrenAsync();

        // expand several special folders by default
        TreeViewItemViewModel[] kids = GetChildren();
        foreach (var kid in kids)
        {
          var itemVM = kid as ItemBaseVM;
          if (itemVM.GraphItem != null && itemVM.GraphItem.CacheItem != null &&
            itemVM.GraphItem.CacheItem is IDesktopItem && ((IDesktopItem)itemVM.GraphItem.CacheItem).IsSpecialFolder)
          {
            // These loads are awaited in sequence, so InitializeAsync completes only after every
            // special folder has its children.
            await itemVM.GetChildrenAsync();
          }
        }
      }
    }

    protected internal override void SortChildren(System.Collections.ObjectModel.ObservableCollection<TreeViewItemViewModel> originalCollection)
    { }
  }

}
