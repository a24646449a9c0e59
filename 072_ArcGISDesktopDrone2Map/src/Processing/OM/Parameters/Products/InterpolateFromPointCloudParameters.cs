/*
 * Adds no members, so concrete subclasses still implement both inherited point cloud properties.
 */
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products.DenseMatching;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products
{
    internal abstract class InterpolateFromPointCloudParameters : GenerateProductBaseParameters
    {
    }
}
