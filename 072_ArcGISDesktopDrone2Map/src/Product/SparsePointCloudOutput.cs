/*
 * LAS-based sparse point cloud output that adds create-new-on-restore and
 * remove-on-insufficient-source behavior to its inherited flags.
 */
using ArcGIS.Desktop.Drone2Map.Product.OM;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;

namespace ArcGIS.Desktop.Drone2Map.Product
{
  internal class SparsePointCloudOutput : OMLasOutput
  {
    public SparsePointCloudOutput()
    {
      Flags |= ProjectOutputFlags.CreateNewOnRestore | ProjectOutputFlags.RemoveOnInsufficientSource;
      Type = ProjectProductTypeEnum.SparsePointCloud;
      Label = OutputProductNames.Las3DPointCloud;
    }
  }
}
