using ArcGIS.Desktop.Drone2Map.Project.Options.Model;

namespace ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model
{
  /// <summary>
  /// The 3D products of an ortho mapping project: its meshes, Gaussian splats and merged LAS tiles, and
  /// the mesh settings.
  /// </summary>
  internal class OMProducts3DParameters : Products3DParameters
  {
    public bool CreateMesh3DSlpk { get; set; }
    public bool CreateMesh3DTiles { get; set; }
    public bool CreateMesh3DOBJ { get; set; }
    public bool CreateMesh3DOSGB { get; set; }
    public bool CreateDsmMeshSlpk { get; set; }
    public bool CreateDsmMesh3DTiles { get; set; }
    public bool CreateDsmMeshOBJ { get; set; }
    public bool CreateDsmMeshOSGB { get; set; }
    public bool CreateGaussianSplatPly { get; set; }
    public bool CreateGaussianSplat3DTiles { get; set; }
    public bool MergeLASTiles { get; set; }
    public bool EnhanceMesh { get; set; }
    public bool ThreeDTilesOverimpose { get; set; }
  }
}
