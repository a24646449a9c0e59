/*
 * Token scope, service region and hub item kinds, all with default zero-based values.
 */
namespace ArcGIS.Desktop.Internal.Catalog.APIConnections.Enums
{
    internal enum TokenScope
    {
        Read,
        CreateReadWrite
    }

    public enum B360Region
    {
        US,
        EMEA
    }

    public enum Bim360ItemType
    {
        Project, Folder, Item, Hub
    }
}
