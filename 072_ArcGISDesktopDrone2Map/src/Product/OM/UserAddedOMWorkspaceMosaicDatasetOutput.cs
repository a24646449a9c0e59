/*
 * A user-supplied mosaic dataset of type UserAddedOMWorkspaceMosaicDataset, never backed up.
 * CopyToAsync references it in place by setting OutputPath to SourceProductPath and always reports
 * success, without checking the path.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Product.Model;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    internal class UserAddedOMWorkspaceMosaicDatasetOutput : MosaicDatasetOutput, IUserAddedData
    {
        public UserAddedOMWorkspaceMosaicDatasetOutput()
        {
            Type = ProjectProductTypeEnum.UserAddedOMWorkspaceMosaicDataset;
            BackupType = BackupType.SkipBackup;
        }

        protected override Task<bool> CopyToAsync(IDroneProject droneProject, bool overwrite = true,
            bool deleteSource = false)
        {
            OutputPath = SourceProductPath;
            return Task.FromResult(true);
        }
    }
}
