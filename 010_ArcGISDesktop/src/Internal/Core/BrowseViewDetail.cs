/*
 * Browse detail levels numbered 0 to 6, with Items set apart at 4201.
 */
namespace ArcGIS.Desktop.Internal.Core
{
    public enum BrowseViewDetail // #ArcGIS #ProjectItems
    {
        Unknown = 0,
        Brief = 1,
        Details = 2,
        PortalContainer = 3,
        Results = 4,
        Min = 5,
        Tiles = 6,
        Items = 4201,
    }
}
