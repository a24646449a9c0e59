/*
 * Portal user item built from an ItemInfoValue, taking its ID from guid and its URL from
 * catalogPath.
 */
using ArcGIS.Desktop.Core.Portal;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Core.Portal
{
  public class PortalUser : OnlineItem
  {
    protected PortalUser(ItemInfoValue iiv) : base(iiv)
    {
      ID = iiv.guid;
      GetItemInfoValue().url = iiv.catalogPath;
    }
  }
}
