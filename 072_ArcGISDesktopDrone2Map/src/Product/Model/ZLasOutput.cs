/*
 * A point cloud product of type ZLasPointCloud with a ".zlas" default extension that cannot be
 * shown in a map. It is grouped under LasPointCloud and has point cloud priority 2.
 */
using ArcGIS.Desktop.Drone2Map.Properties;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    internal class ZLasOutput : PointCloudOutput, IProductGroup, IPointCloudPriority
    {
      
        public ZLasOutput()
        {
            Type = ProjectProductTypeEnum.ZLasPointCloud;
            DefaultExtension = ".zlas";
            Label = OutputProductNames.PointCloudzLas;
            IsSupportedInMap = false;
        }

        public ProjectProductTypeEnum GroupType => ProjectProductTypeEnum.LasPointCloud;
        public int PointCloudPriority => 2;
    }
}
