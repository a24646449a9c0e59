/*
 * A user-supplied DTM of type UserAddedDtm that is never backed up and is used where it already
 * lies. CopyToAsync copies nothing: it sets OutputPath to SourceProductPath and always returns
 * true, without any existence check. TilePackagePriority is int.MaxValue.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    internal class UserAddedDtmOutput : DemOutput, IUserAddedData, IRasterIndicesSource
    {
        public override int TilePackagePriority => int.MaxValue;
        public int RasterIndicesSourcePriority => 5;

        public UserAddedDtmOutput()
        {
            Type = ProjectProductTypeEnum.UserAddedDtm;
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
