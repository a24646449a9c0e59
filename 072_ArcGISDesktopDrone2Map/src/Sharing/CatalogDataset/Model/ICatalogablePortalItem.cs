/*
 * Portal identity of a catalog item: its portal item type, its item ID and its URI string.
 */
using ArcGIS.Desktop.Core.Portal;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model
{
    internal interface ICatalogablePortalItem
    {
        PortalItemType PortalItemType { get; }

        string PortalItemID { get; }

        string PortalItemUri { get; }
    }
}
