using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Reports.Ribbon
{
  /// <summary>The categories of default display units a report's ribbon boxes ask for.</summary>
  internal enum eDefaultUnits
  {
    LINEAR = 0,
  }

  /// <summary>The display unit environment asked by unit category and type, as the report's ribbon boxes ask it.</summary>
  internal static class DisplayUnitEnvironmentCategoryForm
  {
    /// <summary>
    /// The default unit of the category: for linear units the map's default linear unit, or the
    /// default page unit as the secondary one; null for another category.
    /// </summary>
    internal static DisplayUnit GetDisplayUnit(this DisplayUnitEnvironment environment, int displayUnitCategory, DisplayUnitType displayUnitType)
    {
      if ((eDefaultUnits)displayUnitCategory != eDefaultUnits.LINEAR)
        return null;
      return displayUnitType == DisplayUnitType.Secondary ? environment.DefaultPageUnit : environment.DefaultMapLinearUnit;
    }
  }
}
