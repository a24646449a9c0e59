/*
 * Exposes an integer point cloud priority, kept out of JSON.
 */
namespace ArcGIS.Desktop.Drone2Map.Product
{
    internal interface IPointCloudPriority
    {
        [Newtonsoft.Json.JsonIgnore]
        int PointCloudPriority { get; }
    }
}
