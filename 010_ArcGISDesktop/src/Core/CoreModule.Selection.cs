using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// What the items selected in the active catalog window allow: the catalog commands read these
  /// flags, worked out again each time the selection changes (<see cref="NotifySelectionChanged"/>).
  /// </summary>
  public sealed partial class CoreModule
  {
    internal bool CanAddToProject { get; private set; }
    internal bool CanAddToFavorites { get; private set; }
    internal bool CanAddProjectItemToNewProjects { get; private set; }
    internal bool CanRemoveFromProject { get; private set; }
    internal bool CanCopyPaths { get; private set; }
    internal bool CanOpenItems { get; private set; }
    internal bool CanRefreshItem { get; private set; }
    internal bool IsSelectedItemInvalid { get; private set; }

    /// <summary>Portal searches look in the user's organization (else everywhere).</summary>
    internal bool IsOrganizationSearch { get; set; }

    internal bool IsSingleItemSelected() => Project.GetActiveCatalogWindow()?.SelectionCount == 1;

    /// <summary>Takes the selection of the window and works out the flags.</summary>
    private Task DoWork(IProjectWindow window)
    {
      List<Item> items = window?.SelectedItems?.Where(i => i != null).ToList() ?? new List<Item>();
      bool any = items.Count > 0;
      Item single = items.Count == 1 ? items[0] : null;
      CanAddToProject = any && items.All(CanAddItemToProject);
      CanAddToFavorites = any && items.All(CanAddFavorite);
      CanAddProjectItemToNewProjects = any && items.All(CanAddItemToProjectFavorites);
      CanRemoveFromProject = any && Project.Current != null
        && items.All(i => i is IProjectItem && !i.IsDefault && Project.Current.FindItem(i.Path) != null);
      CanCopyPaths = any && items.All(CanCopyItemPath);
      CanOpenItems = any && items.All(i => !i.IsInvalid);
      CanRefreshItem = single != null && single.IsContainer && !single.IsInvalid;
      IsSelectedItemInvalid = single != null && single.IsInvalid;
      return Task.CompletedTask;
    }

    /// <summary>A project item that is not broken and that the project does not hold yet.</summary>
    internal bool CanAddItemToProject(Item item) =>
      item is IProjectItem && !item.IsInvalid && Project.Current != null && Project.Current.FindItem(item.Path) == null;

    /// <summary>True when the container already holds an item of the same path.</summary>
    internal bool ProjectItemExists(Item container, Item item) =>
      item != null && container is IProjectItemContainer projectContainer
      && projectContainer.Any(i => string.Equals(i.Path, item.Path, System.StringComparison.OrdinalIgnoreCase));

    internal bool CanAddFavorite(Item item) =>
      item != null && !item.IsInvalid && item.FavoriteState == FavoriteStates.None_Favorite && _favoritesManager?.CanAddAsFavorite(item) == true;

    /// <summary>A favorite (or an item that can become one) that is not yet added to every new project.</summary>
    internal bool CanAddItemToProjectFavorites(Item item) =>
      item is IProjectItem && item.FavoriteState != FavoriteStates.Persist_Favorite
      && (item.FavoriteState == FavoriteStates.Simple_Favorite || CanAddFavorite(item));

    internal bool CanCopyItemPath(Item item) => !string.IsNullOrEmpty(item?.Path);
  }
}
