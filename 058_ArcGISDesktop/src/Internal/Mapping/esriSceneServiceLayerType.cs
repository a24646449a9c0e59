/*
 * Scene service layer kinds numbered 0 to 7; Unknown is the default.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
  public enum esriSceneServiceLayerType
  {
    Unknown = 0,
    IntegratedMesh = 1,
    Point = 2,
    Object3D = 3,
    PointCloud = 4,
    Building = 5,
    BuildingDiscipline = 6,
    Voxel = 7
  }
}
