namespace ArcGIS.Desktop.BusinessAnalyst.Suitability.ViewModels.Criteria
{
  internal static class DoubleUtils
  {
    /// <summary>The value, or the nearer bound when it lies outside min..max.</summary>
    public static double GetValueForcedInRange(double value, double min, double max)
    {
      if (value < min)
        return min;
      return value > max ? max : value;
    }
  }
}
