/*
 * Edit state of a topology entry; Unchanged is the zero default.
 */
namespace ArcGIS.Desktop.Internal.Catalog.Geodatabase.Topology
{
    internal enum EditState
    {
        Unchanged,
        Modified,
        New,
        Deleted
    }
}
