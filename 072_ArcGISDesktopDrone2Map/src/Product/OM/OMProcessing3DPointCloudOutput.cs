/*
 * A LAS point cloud of type ProcessingLasPointCloud3D that is used in place and never backed up.
 */
using ArcGIS.Desktop.Drone2Map.Properties;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    internal class OMProcessing3DPointCloudOutput : OMLasPointNoMove
    {
        public OMProcessing3DPointCloudOutput()
        {
            Type = ProjectProductTypeEnum.ProcessingLasPointCloud3D;
            Label = OutputProductNames.PointCloudLas;
            BackupType = BackupType.SkipBackup;
        }
    }
}
