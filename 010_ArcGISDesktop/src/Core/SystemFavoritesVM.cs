using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// The system favorites node under the favorites root: the favorites the installation sets up
  /// for every user. Like <see cref="FavoritesVM"/> it shows a placeholder until it is expanded,
  /// then loads, and keeps the order in which its items were added.
  /// </summary>
  internal class SystemFavoritesVM : ItemBaseVM
  {
    public SystemFavoritesVM(ItemBaseVM parent)
      : base(parent, null, false, true)
    {
      this.ItemTypeID = ContentRootVM.BROWSE_SECTION_SYSTEMFAVORITES;

      Children = new System.Collections.ObjectModel.ObservableCollection<TreeViewItemViewModel>();

      AddDummyNode();

      var binding = new CollectionBindingHelper();
      binding.EnableCollectionSynchronization(_children, _vmLock);
    }

    internal override Task InitializeAsync()
    {
      if (!_initialized)
      {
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
}
