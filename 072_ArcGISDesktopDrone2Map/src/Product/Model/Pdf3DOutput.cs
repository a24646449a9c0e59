/*
 * Describes the 3D mesh PDF output, named "3d_mesh" with a .pdf extension, which is grouped under
 * the SLPK mesh product.
 */
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
  internal class Pdf3DOutput : PdfOutput, IProductGroup
  {
    public Pdf3DOutput()
    {
      OutputName = @"3d_mesh";
      Type = ProjectProductTypeEnum.Pdf3D;
      DefaultExtension = @".pdf";
      Label = OutputProductNames.Pdf3d;
    }

    public ProjectProductTypeEnum GroupType => ProjectProductTypeEnum.SlpkMesh;
  }
}
