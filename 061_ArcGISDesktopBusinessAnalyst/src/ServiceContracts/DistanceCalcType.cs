namespace ServiceContracts
{
  /// <summary>
  /// How a trade-area distance is measured (the service contract's names and order, as 041's copy of the contracts declares them).
  /// </summary>
  public enum DistanceCalcType
  {
    DriveTime,
    DriveDistance,
    StraightLine,
  }

  /// <summary>
  /// The unit a distance or time is given in (as 041's copy of the contracts declares it; the values follow the native enum).
  /// </summary>
  public enum MeasureUnits
  {
    Unknown,
    Inches,
    Points,
    Feet,
    Yards,
    Miles,
    NauticalMiles,
    Millimeters,
    Centimeters,
    Meters,
    Kilometers,
    DecimalDegrees,
    Decimeters,
    Seconds = 20,
    Minutes,
    Hours,
    Days,
  }
}
