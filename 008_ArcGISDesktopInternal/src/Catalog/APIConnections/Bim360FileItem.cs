using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog.APIConnections
{
    /// <summary>
    /// A file of the BIM 360 cloud shown in the catalog (a model of a project's folder); its record
    /// carries the ids and the manifest that find it again in the cloud.
    /// </summary>
    public class Bim360FileItem : ItemInfoCrawl
    {
        public Bim360FileItem(ItemInfoValue iiv) : base(iiv)
        {
        }
    }
}
