using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Editing.COGO
{
  /// <summary>
  /// The units a traverse is adjusted in: the project's default map distance and area units.
  /// </summary>
  internal sealed class TraverseUnits
  {
    internal LinearDisplayUnit LinearUnit { get; } = DisplayUnitEnvironment.GetEnvironment.DefaultMapLinearUnit;

    internal AreaDisplayUnit AreaUnit { get; } = DisplayUnitEnvironment.GetEnvironment.DefaultMapAreaUnit;
  }
}
