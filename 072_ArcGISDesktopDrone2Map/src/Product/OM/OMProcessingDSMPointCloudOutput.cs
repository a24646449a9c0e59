/*
 * A LAS point cloud of type ProcessingLasPointCloudDSM that is used in place and never backed up.
 */
using ArcGIS.Desktop.Drone2Map.Properties;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    internal class OMProcessingDSMPointCloudOutput : OMLasPointNoMove
    {
        public OMProcessingDSMPointCloudOutput()
        {
            Type = ProjectProductTypeEnum.ProcessingLasPointCloudDSM;
            Label = OutputProductNames.PointCloudLas;
            BackupType = BackupType.SkipBackup;
        }
    }
}
