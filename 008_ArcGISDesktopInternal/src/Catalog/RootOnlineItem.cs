/*
 * Registers the root catalog item for the online places. Its attribute keys it by the Living Atlas
 * type ID and sets the online category, order and context menus. Its constructor passes default
 * item info to the base.
 */
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// Root item for the online places in the catalog.
  /// </summary>
  [CatalogRootItem(
    OnlinePlaces.esri_browsePlaces_Online_LivingAtlas
    , Category = CoreContainerCategory.Online
    , Order = 80
    , MaxRecentCount = -1
    , BrowseContextMenu = "esri_browsePlaces_Online_ContextMenu"
    , DragContextMenu = "esri_Online_DragContextMenu"
    , AddItemContextMenu = "esri_Online_AddItemContextMenu")]
  internal class RootOnlineItem : OnlineItemInternal
  {

    public RootOnlineItem()
      : base(default(ItemInfoValue))
    {
    }
  }
}
