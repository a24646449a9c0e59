/*
 * Orthorectification choices by point source, or None; SolutionPoints is default.
 */
namespace ArcGIS.Desktop.Drone2Map.Product.Service;

internal enum OrthorectificationMethodEnum
{
    SolutionPoints,
    SparsePointCloud,
    DensePointCloud,
    None,
}
