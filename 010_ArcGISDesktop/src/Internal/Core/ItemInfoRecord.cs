/*
 * Groups a component element with two context menu IDs, one for the item and one for its project
 * item.
 */
using ArcGIS.Desktop.Framework;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Core
{
  internal struct ItemInfoRecord
  {
    public ComponentElement component;
    public string contextMenuID;
    public string contextMenuID_ProjectItem;
  }
}
