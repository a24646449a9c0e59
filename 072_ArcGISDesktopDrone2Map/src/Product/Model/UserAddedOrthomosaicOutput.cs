/*
 * A user-supplied orthomosaic of type UserAddedOrthomosaic with backup skipped, offered as a
 * source for spectral profile charts and raster indices with priority 4 for both. CopyToAsync
 * references the source in place by setting OutputPath to SourceProductPath and always succeeds.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    internal class UserAddedOrthomosaicOutput : RasterOutput, IUserAddedData, ISpectralProfileChartSource, IRasterIndicesSource
    {
        public int SpectralProfileSourcePriority => 4;
        public int RasterIndicesSourcePriority => 4;

        public UserAddedOrthomosaicOutput()
        {
            Type = ProjectProductTypeEnum.UserAddedOrthomosaic;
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
