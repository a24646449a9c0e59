using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.BusinessAnalyst.ReportPlayer.Configuration.Models
{
  internal enum ImpedanceUnitType
  {
    Distance,
    Time
  }

  /// <summary>
  /// A distance or time unit of a buffer or travel area; its id is what settings store.
  /// </summary>
  internal class ImpedanceUnit
  {
    public static readonly ImpedanceUnit Miles = new ImpedanceUnit(@"Miles", ImpedanceUnitType.Distance);
    public static readonly ImpedanceUnit Kilometers = new ImpedanceUnit(@"Kilometers", ImpedanceUnitType.Distance);
    public static readonly ImpedanceUnit Feet = new ImpedanceUnit(@"Feet", ImpedanceUnitType.Distance);
    public static readonly ImpedanceUnit Meters = new ImpedanceUnit(@"Meters", ImpedanceUnitType.Distance);
    public static readonly ImpedanceUnit Minutes = new ImpedanceUnit(@"Minutes", ImpedanceUnitType.Time);
    public static readonly ImpedanceUnit Hours = new ImpedanceUnit(@"Hours", ImpedanceUnitType.Time);

    public static readonly IReadOnlyList<ImpedanceUnit> AllUnits = new[] { Miles, Kilometers, Feet, Meters, Minutes, Hours };

    private ImpedanceUnit(string id, ImpedanceUnitType type)
    {
      Id = id;
      Type = type;
    }

    public string Id { get; }

    public ImpedanceUnitType Type { get; }

    /// <summary>The unit as the network analysis tools name it (Miles, Minutes, ...).</summary>
    public string NAUnit => Id;

    public static IReadOnlyList<ImpedanceUnit> GetUnitsByType(ImpedanceUnitType type) => AllUnits.Where(u => u.Type == type).ToList();

    /// <summary>
    /// Miles for distance, minutes for time (as the report player settings choose).
    /// </summary>
    public static ImpedanceUnit GetDefaultUnitByType(ImpedanceUnitType type) => type == ImpedanceUnitType.Distance ? Miles : Minutes;

    public override string ToString() => Id;
  }
}
