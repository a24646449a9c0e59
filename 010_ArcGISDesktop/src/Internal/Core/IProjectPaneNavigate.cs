/*
 * Navigates the project pane to an item's path, by default also updating the back stack. It can
 * instead go asynchronously to the item's parent path using a list of map member and ancestor
 * items.
 */
using System.Collections;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Core
{
  public interface IProjectPaneNavigate
  {
    // redirects to the catalog BrowseTo method 
    void BrowseToPath(Item projectItem, bool updateBackStack = true);
    Task BrowseToParentPathAsync(Item projectItem, IList mapMemberAndAncestorsItems);
  }
}
