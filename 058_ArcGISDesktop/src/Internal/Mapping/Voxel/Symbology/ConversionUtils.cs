using System;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Voxel.Symbology
{
  /// <summary>The size of a standard deviation interval (the names and values of the CIM's multiplier).</summary>
  public enum StandardDeviationIntervalSize
  {
    One = StandardDeviationMultiplier.One,
    OneHalf = StandardDeviationMultiplier.OneHalf,
    Three = StandardDeviationMultiplier.Three,
    ThreeQuarter = StandardDeviationMultiplier.ThreeQuarter,
    Two = StandardDeviationMultiplier.Two,
    TwoThird = StandardDeviationMultiplier.TwoThird
  }

  /// <summary>Reads the classification settings of older renderers into the current ones.</summary>
  public static class ConversionUtils
  {
    /// <summary>
    /// The interval size of a legacy standard deviation interval (given in standard deviations:
    /// 1/2, 2/3, 3/4, 1, 2 or 3); a whole interval about the mean. Another value is taken as one.
    /// </summary>
    public static StandardDeviationIntervalSize LegacyStandardDeviationInterval(double interval, out StandardDeviationIntervalSize size, out CIM3DStandardDeviationIntervalType type)
    {
      type = CIM3DStandardDeviationIntervalType.Full;
      size = StandardDeviationIntervalSize.One;
      if (Near(interval, 0.5)) size = StandardDeviationIntervalSize.OneHalf;
      else if (Near(interval, 2.0 / 3)) size = StandardDeviationIntervalSize.TwoThird;
      else if (Near(interval, 0.75)) size = StandardDeviationIntervalSize.ThreeQuarter;
      else if (Near(interval, 2)) size = StandardDeviationIntervalSize.Two;
      else if (Near(interval, 3)) size = StandardDeviationIntervalSize.Three;
      return size;
    }

    private static bool Near(double a, double b) => Math.Abs(a - b) < 1e-3;
  }
}
