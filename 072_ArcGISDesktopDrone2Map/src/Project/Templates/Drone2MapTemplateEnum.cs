/*
 * Template kinds, with Rapid at 0 as the default value and Custom last at 5.
 */
namespace ArcGIS.Desktop.Drone2Map.Project.Templates
{
  internal enum Drone2MapTemplateEnum
  {
    Rapid,
    Mapping2d,
    Mapping3d,
    Imported,
    Batch,
    Custom
  }
}
