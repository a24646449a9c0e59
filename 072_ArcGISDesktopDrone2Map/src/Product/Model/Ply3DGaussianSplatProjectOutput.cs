/*
 * Describes the PLY Gaussian splats output, which is shown in backups and project items, uses a
 * .json default extension and gives "ply" to its base class as both the splat type name and the
 * splat folder.
 */
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
  internal class Ply3DGaussianSplatProjectOutput : GaussianSplatsOutput
  {
    public Ply3DGaussianSplatProjectOutput()
    {
      Flags |= ProjectOutputFlags.ShowInBackups|ProjectOutputFlags.ShowInProjectItems;
      Type = ProjectProductTypeEnum.Ply3DGaussianSplats;
      DefaultExtension = @".json";
      Label = OutputProductNames.Ply3dGaussianSplats;
    }

    public override string GaussianSplatsTypeName => "ply";

    public override string GaussiansSplatsFolder => "ply";
  }
}
