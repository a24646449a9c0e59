using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// A point cloud product, in the point cloud group of the 3D products unless it says
    /// otherwise.
    /// </summary>
    internal abstract class PointCloudOutput : ProjectOutput, IPointCloudOutput
    {
        protected PointCloudOutput()
        {
            DataType = ProjectProductDataTypeEnum.PointCloud;
        }

        [JsonIgnore]
        public virtual PointCloudGrouping GroupingType => PointCloudGrouping.Cloud3D;

        /// <summary>
        /// False for a format a map cannot draw (the point cloud is shared or exported only).
        /// </summary>
        [JsonIgnore]
        public bool IsSupportedInMap { get; protected set; } = true;
    }
}
