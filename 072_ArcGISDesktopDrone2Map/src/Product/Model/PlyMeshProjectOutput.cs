/*
 * Describes the PLY mesh output, which is shown in backups and project items and grouped under the
 * SLPK mesh, and passes "ply" to its mesh base as both the mesh type name and the folder.
 */
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
  internal class PlyMeshProjectOutput : MeshOutput, IProductGroup
  {
    public PlyMeshProjectOutput()
    {
      Flags |= ProjectOutputFlags.ShowInBackups | ProjectOutputFlags.ShowInProjectItems;
      Type = ProjectProductTypeEnum.PlyMesh;
      DefaultExtension = ".ply";
      Label = OutputProductNames.PlyMesh;
    }

    public override string MeshTypeName => "ply";
    public override string MeshFolder => "ply";

    public ProjectProductTypeEnum GroupType => ProjectProductTypeEnum.SlpkMesh;
  }
}
