namespace ServiceContracts
{
  /// <summary>
  /// How a trade-area distance is measured: by driving time or by driving distance.
  /// </summary>
  public enum DistanceCalcType
  {
    DriveTime,
    DriveDistance,
  }

  /// <summary>
  /// The unit a travel distance is given in.
  /// </summary>
  public enum MeasureUnits
  {
  }
}
