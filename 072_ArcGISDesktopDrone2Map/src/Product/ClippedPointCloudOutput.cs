using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// A point cloud clipped to the project's clip area (a virtual point cloud: the points of the
    /// area extracted from the project's point cloud).
    /// </summary>
    internal abstract class ClippedPointCloudOutput : ProjectOutput, IPointCloudOutput, IClippedOutput
    {
        protected ClippedPointCloudOutput()
        {
            DataType = ProjectProductDataTypeEnum.ClippedPointCloud;
            DefaultExtension = Constants.c_LasdExtension;
            Flags |= ProjectOutputFlags.ClippedOutput | ProjectOutputFlags.DoNotClip;
        }

        [JsonIgnore]
        public virtual PointCloudGrouping GroupingType => PointCloudGrouping.ClippedCloud3D;
    }
}
