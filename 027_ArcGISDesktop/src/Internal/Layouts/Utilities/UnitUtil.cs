using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels;

namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
  /// <summary>
  /// The linear display units that the layout's unit lists offer (the project's map linear units, as the scale bar panels list them)
  /// and their look-ups by code and by name.
  /// </summary>
  internal static class UnitUtil
  {
    /// <summary>The map linear units, sorted by their names when asked.</summary>
    internal static List<LinearDisplayUnit> GetLinearUnits(bool sorted)
    {
      var units = DisplayUnitEnvironment.GetEnvironment.MapLinearUnits.ToList();
      if (sorted)
        units.Sort(new LinearDisplayUnitNameComparer());
      return units;
    }

    /// <summary>The unit of that code (a map linear unit first, else an application default one); null where none has it.</summary>
    internal static LinearDisplayUnit LookupDisplayUnit(int code) => DisplayUnitUtils.GetLinearDisplayUnit(code);

    /// <summary>The map linear unit whose singular or plural name (as asked) is the text, ignoring case; null where none is.</summary>
    internal static LinearDisplayUnit LookupDisplayUnit(string name, bool matchSingular, bool matchPlural) =>
      DisplayUnitEnvironment.GetEnvironment.MapLinearUnits.FirstOrDefault(unit =>
        (matchSingular && string.Equals(unit.DisplayName, name, StringComparison.OrdinalIgnoreCase)) ||
        (matchPlural && string.Equals(unit.DisplayNamePlural, name, StringComparison.OrdinalIgnoreCase)));
  }
}
