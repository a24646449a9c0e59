using System;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  /// <summary>
  /// Tolerance-based double comparisons that treat NaN as equal to NaN and never treat values of
  /// opposite sign as equal.
  /// </summary>
  internal static class DoubleComparisonHelper
  {
    /// <summary>
    /// Performs single item comparison using an absolute epsilon, ignores differences below the specified minimum precision.
    /// This method accounts for numerical special cases (infinity, nan). However, it does not consider inter-case
    /// equivalence (If PositiveInfinity == MaxValue is true, so would this method's results).
    /// </summary>
    internal static bool AreEquivalent(double a, double b, double absoluteEpsilon)
    {
      // NaN matches only NaN; one NaN side is never equivalent.
      if (double.IsNaN(a) != double.IsNaN(b))
      {
        return false;
      }

      if (double.IsNaN(a))
      {
        return true;
      }

      // A sign mismatch is never equivalent even within epsilon, so 1e-9 and -1e-9 differ; zero
      // has sign 0, so 0 and 1e-9 also differ.
      if (Math.Sign(a) != Math.Sign(b))
      {
        return false;
      }

      var isEquivalent = a == b || Math.Abs(a - b) <= absoluteEpsilon;
      return isEquivalent;
    }

    /// <summary>
    /// Performs single item comparison using an absolute epsilon as the upper value offset and a synthesized epsilon
    /// derived from the specified (magnitude dependent) precision as the lower value offset such that only at least
    /// one of the range bounds is sufficiently contained within the specified (magnitude independent) double range.
    /// This method accounts for numerical special cases (infinity, nan). However, it does not consider inter-case
    /// equivalence (If PositiveInfinity == MaxValue is true, so would this method's results).
    /// </summary>
    internal static bool AreInRange(double testValue, double minValue, double maxValue, double absoluteEpsilon)
    {
      if (double.IsNaN(testValue))
      {
        return false;
      }

      // Inside the closed range needs no tolerance; only values just outside are tested against
      // the bounds next.
      if (testValue >= minValue && testValue <= maxValue)
      {
        return true;
      }

      if (AreEquivalent(testValue, minValue, absoluteEpsilon) || AreEquivalent(testValue, maxValue, absoluteEpsilon))
      {
        return true;
      }

      return false;
    }
  }
}
