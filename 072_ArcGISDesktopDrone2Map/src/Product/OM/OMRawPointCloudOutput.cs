/*
 * A raw LAS point cloud of type RawPointCloud that is used in place, without backup.
 */
using ArcGIS.Desktop.Drone2Map.Properties;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    internal class OMRawPointCloudOutput : OMLasPointNoMove
    {
        public OMRawPointCloudOutput()
        {
            Type = ProjectProductTypeEnum.RawPointCloud;
            Label = OutputProductNames.PointCloudLas;
            BackupType = BackupType.SkipBackup;
        }
    }
}
