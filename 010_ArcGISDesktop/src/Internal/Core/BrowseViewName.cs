/*
 * Browse view names numbered 0 to 7, plus MyContent at 4200, one below BrowseViewDetail.Items.
 */
namespace ArcGIS.Desktop.Internal.Core
{
    public enum BrowseViewName // #ArcGIS #ProjectItems
    {
        Unknown = 0,
        Outline = 1,
        Gallery = 2,
        ViewGallery = 3,
        PortalContainer = 4,
        DefaultView = 5,
        Catalog = 6,
        FileSystem = 7,
        MyContent = 4200,
    }
}
