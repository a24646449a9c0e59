/*
 * Describes the PLY 3D point cloud output, which is shown in backups and project items, reports
 * the 3D cloud grouping to its point cloud base and is grouped under the LAS point cloud product.
 */
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
  internal class PlyPointCloudProjectOutput : PointCloudOutput, IProductGroup, IProduct3D
  {
    public PlyPointCloudProjectOutput()
    {
      Flags |= ProjectOutputFlags.ShowInBackups | ProjectOutputFlags.ShowInProjectItems;
      Type = ProjectProductTypeEnum.PlyPointCloud;
      DefaultExtension = ".ply";
      Label = OutputProductNames.Ply3DPointCloud;
    }

    public override PointCloudGrouping GroupingType => PointCloudGrouping.Cloud3D;
    public ProjectProductTypeEnum GroupType => ProjectProductTypeEnum.LasPointCloud;
  }
}
