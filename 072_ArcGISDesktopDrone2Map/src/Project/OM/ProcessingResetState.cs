/*
 * None is last at 3, so the default value is MosaicDataset, not None.
 */
namespace ArcGIS.Desktop.Drone2Map.Project.OM
{
  internal enum ProcessingResetState
  {
    MosaicDataset,
    ComputeCameraModel,
    RealityProjectCreation,
    None
  }
}
