/*
 * Kinds of project data a reset can delete, with None last at value 4.
 */
namespace ArcGIS.Desktop.Drone2Map.Project.Options.OM.Reset.Model
{
  internal enum DeleteProjectDataTypeEnum
  {
    Products2d,
    Products3d,
    Control,
    Measurements,
    None
  }
}
