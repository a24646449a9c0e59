/*
 * Builds the view models for the favorites area of the browse tree: a root node and an abstract
 * list node that the user favorites list derives from. Both create a synchronized child collection
 * and seed it with a placeholder so the node shows an expander. On the first InitializeAsync, each
 * removes the placeholder under the shared lock before loading real children through
 * GetChildrenAsync. Both leave SortChildren empty, so children keep the order in which they load.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Hosting;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System.Collections.Generic;
using System.Xml.XPath;
using QuaneniaSoftware.Windows.Data;
using System.Threading.Tasks;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Core
{
  internal class FavoritesRootVM : ItemBaseVM, IRootVM
  {
    public FavoritesRootVM(ContentRootVM parent)
      : base(parent, null, false, true)
    {
      this.ItemTypeID = "esri_browsePlaces_FavoritesRoot";

      Children = new System.Collections.ObjectModel.ObservableCollection<TreeViewItemViewModel>();

      // The placeholder exists only until InitializeAsync or RemoveDummyChild takes it out again.
      AddDummyNode();

      var binding = new CollectionBindingHelper();
      // Registering _children with _vmLock lets the collection change off the UI thread, provided
      // every change holds that same lock, as the removals below do.
      binding.EnableCollectionSynchronization(_children, _vmLock);
    }

    internal override Task InitializeAsync()
    {
      if (!_initialized)
      {
        // remove dummy node
        if (this.HasDummyChild)
        {
          lock (_vmLock)
          {
            _children.Remove(DummyChild);
          }
        }

        return GetChildrenAsync();
      }

      // Once initialized, a completed task is returned so callers can await either way without a
      // second load.
      return Task.FromResult(0);
    }

    public void RemoveDummyChild()
    {
      if (HasDummyChild)
      {
        lock (_vmLock)
        {
          _children.Remove(DummyChild);
        }
      }
    }

    protected internal override void SortChildren(System.Collections.ObjectModel.ObservableCollection<TreeViewItemViewModel> originalCollection)
    { }
  }

  internal abstract class FavoritesListVM : ItemBaseVM
  {
    protected FavoritesListVM(ItemBaseVM parent, string itemTypeID)
      : base(parent, null, false, true)
    {
      this.ItemTypeID = itemTypeID;

      Children = new System.Collections.ObjectModel.ObservableCollection<TreeViewItemViewModel>();

      AddDummyNode();

      var binding = new CollectionBindingHelper();
      binding.EnableCollectionSynchronization(_children, _vmLock);
    }

    internal override Task InitializeAsync()
    {
      if (!_initialized)
      {
        // remove dummy node
        if (this.HasDummyChild)
        {
          lock (_vmLock)
          {
            _children.Remove(DummyChild);
          }
        }

        return GetChildrenAsync();
      }

      return Task.FromResult(0);
    }

    protected internal override void SortChildren(System.Collections.ObjectModel.ObservableCollection<TreeViewItemViewModel> originalCollection)
    { }
  }

  /// <summary>
  /// The user's favorites; the system's are a <see cref="SystemFavoritesVM"/>, and the two are told
  /// apart by their type.
  /// </summary>
  internal class FavoritesVM : FavoritesListVM
  {
    public FavoritesVM(ItemBaseVM parent)
      : base(parent, "esri_browsePlaces_Favorites")
    { }
  }
}
