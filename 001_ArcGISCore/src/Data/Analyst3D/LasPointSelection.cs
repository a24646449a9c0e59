namespace ArcGIS.Core.Data.Analyst3D {
  /// <summary>
  /// None is -1, so Center is 0 and is the default. MostFrequentClassCode is 11.
  /// </summary>
  public enum LasPointSelection {
    None = -1,
    Center,
    ZMin,
    ZMax,
    ZMinZMax,
    ZAverage,
    IntensityMin,
    IntensityMax,
    IntensityMinMax,
    IntensityAverage,
    ClassCode,
    Return,
    MostFrequentClassCode,
    /// <summary>The names the pyramid page reads ZMin and ZMax by.</summary>
    Minimum = ZMin,
    Maximum = ZMax,
  }
}
