using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Layouts.PropertyPages
{
  internal static class DisplayUnitEnvironmentExtensions
  {
    /// <summary>The display unit of a CIM unit: the one whose PE code is the unit's well-known ID (null for null or none).</summary>
    internal static DisplayUnit GetDisplayUnit(this DisplayUnitEnvironment environment, ArcGIS.Core.Internal.CIM.Unit unit) =>
      unit == null ? null : environment.GetDisplayUnit(unit.WKID);
  }
}
