/*
 * Share item that exposes a single project output, read-only.
 */
using ArcGIS.Desktop.Drone2Map.Product;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Model
{
    internal interface ISingleOutputShareItem
    {
        IProjectOutput Output { get; }
    }
}
