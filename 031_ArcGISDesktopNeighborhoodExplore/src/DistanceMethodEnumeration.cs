/*
 * Lists the two distance metrics, euclidean and manhattan.
 */
namespace ArcGIS.Desktop.NeighborhoodExplorer
{
    internal enum DistanceMethodEnumeration
    {
        euclidean,
        manhattan
    }
}
