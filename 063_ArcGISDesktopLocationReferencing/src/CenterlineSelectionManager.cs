using System.Collections.Generic;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The centerlines of the tool pane's selection that a drag in the attribute set tree moved
  /// (their object ids); a new drag starts with none.
  /// </summary>
  internal class CenterlineSelectionManager
  {
    internal List<long> MovedChosenCenterlines { get; } = new List<long>();
  }
}
