/*
 * Categories of project options, valued in declaration order from General at 0 to Reset at 6.
 */
using ArcGIS.Desktop.Drone2Map.Project.Options.OM;

namespace ArcGIS.Desktop.Drone2Map.Project.Options.Base
{
  internal enum ProjectOptionsCategoryEnum
  {
    General,
    Products2d,
    Products3d,
    Initial,
    Dense,
    CoordinateSystems,
    Reset
  }
}
