using System;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Helpers
{
  internal static class ExtensionsForDouble
  {
    /// <summary>
    /// The "nice" number (1, 2 or 5 times a power of ten) near the value, for a chart axis: the nearest one when rounding,
    /// else the smallest one not below the value; the value itself when it is not positive.
    /// </summary>
    internal static double GetNiceNumber(this double value, bool round)
    {
      if (value <= 0)
        return value;
      double power = Math.Pow(10, Math.Floor(Math.Log10(value)));
      double fraction = value / power;
      double nice;
      if (round)
        nice = fraction < 1.5 ? 1 : fraction < 3 ? 2 : fraction < 7 ? 5 : 10;
      else
        nice = fraction <= 1 ? 1 : fraction <= 2 ? 2 : fraction <= 5 ? 5 : 10;
      return nice * power;
    }
  }
}
